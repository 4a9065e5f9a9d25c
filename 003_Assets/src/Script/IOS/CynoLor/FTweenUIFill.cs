using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace CynoLor
{
	/// <summary>
	/// Tweens fillAmount of the listed UI Images. With none listed it falls back to the Image on
	/// this object.
	/// </summary>
	public class FTweenUIFill : FTween
	{
		// 초기 소속된 이미지로 시작할 것 인가?
		public bool initOnEnable = false;

		// 해당 이미지를 저장한 리스트
		public List<Image> images = new List<Image>();

		public float from = 1f;

		public float to = 1f;

		// 스타일 Ping Pong방식의 경우 비정상 작동하는데 그 것을 정상으로 ..
		public bool loopStraight = false;

		private float nowFill;

		
		public FTweenUIFill ()
		{
		}
		

		public float fill
		{
			get {
				return nowFill;
			}
			
			set{
				nowFill = value;
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					images[i].fillAmount = nowFill;
				}
			}
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			
			// 하나이상 없다면..
			if(images.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<Image>();
				AddImage(s);
			}
			
			if(initOnEnable)
			{
				nowFill = from;
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					images[i].fillAmount = nowFill;
				}
			}
		}
		
		protected override void OnPlay()
		{
			if(images == null || images.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<Image>();
				if(s != null)
				{
					images.Add(s);
				}else{
					// No Image found: play returns and from is not applied.
					return;
				}
			}
			
			nowFill = from;
			int length = images.Count;
			for(int i = 0; i < length; i++)
			{
				images[i].fillAmount = nowFill;
			}

			// loopStraight turns ping-pong into forward with half the duration (2 becomes 1), and
			// OnLoop then swaps FORWARD and REVERSE. Style never returns to PINGPONG in this
			// class, so the halving happens at most once.
			if(loopStraight)
			{
				if(style == FTWEENSTYLE.PINGPONG)
				{
					style = FTWEENSTYLE.FORWARD;
					duration *= 0.5f;
				}
			}
		}
		
		protected override void OnUpdate()
		{
			nowFill = FMath.Tween(tweenType, from, to, timeLine);
			int length = images.Count;
			for(int i = 0; i < length; i++)
			{
				images[i].fillAmount = nowFill;
			}
		}
		
		// 반복되었을때 Image의 fill 방향을 정상으로 재조정하나만 PingPong 방식은 놔둔다.
		protected override void OnLoop()
		{
			if(loopStraight == false)
			{
				return;
			}
			if(style == FTWEENSTYLE.PINGPONG)
			{
				return;
			}
			
			if(style == FTWEENSTYLE.FORWARD)
			{
				style = FTWEENSTYLE.REVERSE;
				// Mirrors progress, so 0.2 becomes 0.8. Switching back to FORWARD leaves timeLine
				// as is.
				timeLine = 1f - timeLine;
			}else
				if(style == FTWEENSTYLE.REVERSE)
			{
				style = FTWEENSTYLE.FORWARD;
			}
			
			int length = images.Count;
			for(int i = 0; i < length; i++)
			{
				// Each straight loop toggles fillClockwise, so an even number of loops restores
				// the original direction.
				images[i].fillClockwise = !images[i].fillClockwise;
			}
		}
		

		
		// 대상 이미지을 추가한다.
		public void AddImage(Image image)
		{
			// null이면 추가 하지 않는다.
			if(image == null)
			{
				return;
			}
			
			if(images.Contains(image))
			{
				return;
			}
			images.Add(image);
		}
		
		// 대상 이미지을 바꾼다.
		public void SetImage(int index, Image image)
		{
			// 기존 이미지과 변경하고자 하는 이미지이 같다면..
			if(images[index] == image)
			{
				return;
			}
			// 변경하고자 하는 이미지이 이미 사용중이라면..
			// 혹은
			// 변경하고자 하는 이미지값이 null이라면..
			else
				if(images.Contains(image) || image == null)
			{
				images.RemoveAt(index);
				return;
			}
			images[index] = image;
		}
		
		// 대상 이미지들을 초기화한다.
		public void ClearWidgets()
		{
			images.Clear();
		}
	}
}
