/*
 * Tweens the color, or only the alpha, of a list of NGUI UIWidget targets between from and to.
 * When the list is empty, OnEnable and OnPlay fall back to the UIWidget on this object. OnPlay
 * writes the start value and OnUpdate writes the tweened value each step. The color property sets
 * every target at once. AddWidget, SetWidget and ClearWidgets edit the target list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	public class FTweenNGUIColor : FTween
	{
		// 초기 소속된 위젯으로 시작할 것 인가?
		public bool initOnEnable = false;

		// 알파값만 변경할 것 인가?
		public bool onlyAlpha = false;

		// 해당 위젯을 저장한 리스트
		public List<UIWidget> widgets = new List<UIWidget>();

		public Color from = Color.white;

		public Color to = Color.white;
		
		/// <summary>
		/// Holds the last value written. In alpha-only mode only its alpha follows the tween.
		/// </summary>
		private Color nowColor = Color.white;


		public FTweenNGUIColor ()
		{
		}

		public Color color
		{
			get {
				return nowColor;
			}

			set{
				nowColor = value;
				int length = widgets.Count;
				for(int i = 0; i < length; i++)
				{
					widgets[i].color = nowColor;
				}
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// 하나이상 없다면..
			if(widgets.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<UIWidget>();
				AddWidget(s);
			}

			if(initOnEnable)
			{
				nowColor = from;
				int length = widgets.Count;
				if(onlyAlpha)
				{
					for(int i = 0; i < length; i++)
					{
						widgets[i].alpha = nowColor.a;
					}
				}else{
					for(int i = 0; i < length; i++)
					{
						widgets[i].color = nowColor;
					}
				}
			}
		}

		protected override void OnPlay()
		{
			// If there are no targets and this object has no UIWidget, OnPlay returns without
			// writing a start value.
			if(widgets == null || widgets.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<UIWidget>();
				if(s != null)
				{
					widgets.Add(s);
				}else{
					return;
				}
			}

			if(onlyAlpha)
			{
				// Only alpha is copied here, so nowColor keeps whatever RGB it held before.
				nowColor.a = from.a;
				int length = widgets.Count;
				for(int i = 0; i < length; i++)
				{
					widgets[i].alpha = nowColor.a;
				}
			}else{
				nowColor = from;
				int length = widgets.Count;
				for(int i = 0; i < length; i++)
				{
					widgets[i].color = nowColor;
				}
			}
		}

		protected override void OnUpdate()
		{
			if(onlyAlpha)
			{
				nowColor.a = FMath.Tween(tweenType, from.a, to.a, timeLine);
				int length = widgets.Count;
				for(int i = 0; i < length; i++)
				{
					widgets[i].alpha = nowColor.a;
				}
			}else{
				color = FMath.TweenColor(tweenType, from, to, timeLine);
				int length = widgets.Count;
				for(int i = 0; i < length; i++)
				{
					widgets[i].color = nowColor;
				}
			}
		}


		// 대상 위젯을 추가한다.
		public void AddWidget(UIWidget widget)
		{
			// null이면 추가 하지 않는다.
			if(widget == null)
			{
				return;
			}

			if(widgets.Contains(widget))
			{
				return;
			}
			widgets.Add(widget);
		}

		// 대상 위젯을 바꾼다.
		public void SetWidget(int index, UIWidget widget)
		{
			// 기존 위젯과 변경하고자 하는 위젯이 같다면..
			if(widgets[index] == widget)
			{
				return;
			}
			// 변경하고자 하는 위젯이 이미 사용중이라면..
			// 혹은
			// 변경하고자 하는 위젯값이 null이라면..
			else
			if(widgets.Contains(widget) || widget == null)
			{
				// A null widget, or one already in the list, removes the entry at index instead of
				// replacing it. The list shrinks by one and later indices move down.
				widgets.RemoveAt(index);
				return;
			}
			widgets[index] = widget;
		}

		// 대상 위젯들을 초기화한다.
		public void ClearWidgets()
		{
			widgets.Clear();
		}
	}
}
