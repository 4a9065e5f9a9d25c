using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	public class FTweenNGUICount : FTween
	{
		public int from = 0;

		public int to = 0;

		// 초기 소속된 위젯으로 시작할 것 인가?
		public bool initOnEnable = false;

		// 해당 위젯을 저장한 리스트
		public List<UILabel> labels = new List<UILabel>();

		// 소숫점을 표시하는 경우 몇째자리 까지 표시할 것인가?
		public int point = 0;

		private int now = 0;


		public FTweenNGUICount ()
		{
		}

		public int num
		{
			get {
				return now;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// 하나이상 없다면..
			if(labels.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<UILabel>();
				// With no labels set, the UILabel on this object is used. AddLabel ignores null,
				// so the list can stay empty.
				AddLabel(s);
			}

			// 초기값으로 시작하면..
			if(initOnEnable)
			{
				now = from;
				int length = labels.Count;
				for(int i = 0; i < length; i++)
				{
					if(point > 0)
					{
						// point shifts the decimal, so now = 1234 with point 2 shows 12.34.
						float f = now * Mathf.Pow(10f, -point);
						labels[i].text = f.ToString("f" + point);
						continue;
					}
					labels[i].text = now.ToString();
				}
			}
		}

		protected override void OnPlay()
		{
			now = from;
			int length = labels.Count;
			for(int i = 0; i < length; i++)
			{
				if(point > 0)
				{
					float f = now * Mathf.Pow(10f, -point);
					labels[i].text = f.ToString("f" + point);
					continue;
				}
				labels[i].text = now.ToString();
			}
		}

		protected override void OnUpdate()
		{
			// The tweened value is truncated toward zero, so 9.9 shows 9.
			now = (int)FMath.Tween(tweenType, from, to, timeLine);
			int length = labels.Count;
			for(int i = 0; i < length; i++)
			{
				if(point > 0)
				{
					float f = now * Mathf.Pow(10f, -point);
					labels[i].text = f.ToString("f" + point);
					continue;
				}
				labels[i].text = now.ToString();
			}
		}


		// 대상 ui라벨을 추가한다.
		public void AddLabel(UILabel label)
		{
			// null이면 추가 하지 않는다.
			if(label == null)
			{
				return;
			}
			
			// A label is listed once, so it is written once per update.
			if(labels.Contains(label))
			{
				return;
			}
			labels.Add(label);
		}

		// 대상 ui라벨을 바꾼다.
		public void SetLabel(int index, UILabel label)
		{
			// 기존 ui라벨과 변경하고자 하는 ui라벨이 같다면..
			if(labels[index] == label)
			{
				return;
			}
			// 변경하고자 하는 ui라벨이 이미 사용중이라면..
			// 혹은
			// 변경하고자 하는 ui라벨값이 null이라면..
			else
				if(labels.Contains(label) || label == null)
			{
				labels.RemoveAt(index);
				return;
			}
			labels[index] = label;
		}

		// 대상 ui라벨들을 초기화한다.
		public void ClearLabels()
		{
			labels.Clear();
		}
		
	}
}
