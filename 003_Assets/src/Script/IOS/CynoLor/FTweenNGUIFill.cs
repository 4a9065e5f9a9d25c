using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	/// <summary>
	/// Tweens fillAmount of the listed NGUI sprites. With none listed it falls back to the sprite
	/// on this object.
	/// </summary>
	public class FTweenNGUIFill : FTween
	{
		// 초기 소속된 위젯으로 시작할 것 인가?
		public bool initOnEnable = false;

		// 해당 위젯을 저장한 리스트
		public List<UIBasicSprite> sprites = new List<UIBasicSprite>();

		public float from = 1f;

		public float to = 1f;

		// 스타일 Ping Pong방식의 경우 비정상 작동하는데 그 것을 정상으로 ..
		public bool loopStraight = false;


		private float nowFill;


		public FTweenNGUIFill ()
		{
		}


		public float fill
		{
			get {
				return nowFill;
			}
			
			set{
				nowFill = value;
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					sprites[i].fillAmount = nowFill;
				}
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			
			// 하나이상 없다면..
			if(sprites.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<UIBasicSprite>();
				AddSprite(s);
			}
			
			if(initOnEnable)
			{
				nowFill = from;
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					sprites[i].fillAmount = nowFill;
				}
			}
		}
		
		protected override void OnPlay()
		{
			if(sprites == null || sprites.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<UIBasicSprite>();
				if(s != null)
				{
					sprites.Add(s);
				}else{
					return;
				}
			}

			nowFill = from;
			int length = sprites.Count;
			for(int i = 0; i < length; i++)
			{
				sprites[i].fillAmount = nowFill;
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
			int length = sprites.Count;
			for(int i = 0; i < length; i++)
			{
				sprites[i].fillAmount = nowFill;
			}
		}

		// 반복되었을때 UIBasicSprite의 fill 방향을 정상으로 재조정하나만 PingPong 방식은 놔둔다.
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

			int length = sprites.Count;
			for(int i = 0; i < length; i++)
			{
				// Each straight loop toggles invert, so an even number of loops restores the
				// original setting.
				sprites[i].invert = !sprites[i].invert;
			}
		}
		
		// 대상 위젯을 추가한다.
		public void AddSprite(UIBasicSprite sprite)
		{
			// null이면 추가 하지 않는다.
			if(sprite == null)
			{
				return;
			}
			
			if(sprites.Contains(sprite))
			{
				return;
			}
			sprites.Add(sprite);
		}
		
		// 대상 위젯을 바꾼다.
		public void SetSprite(int index, UIBasicSprite sprite)
		{
			// 기존 위젯과 변경하고자 하는 위젯이 같다면..
			if(sprites[index] == sprite)
			{
				return;
			}
			// 변경하고자 하는 위젯이 이미 사용중이라면..
			// 혹은
			// 변경하고자 하는 위젯값이 null이라면..
			else
				if(sprites.Contains(sprite) || sprite == null)
			{
				sprites.RemoveAt(index);
				return;
			}
			sprites[index] = sprite;
		}
		
		// 대상 위젯들을 초기화한다.
		public void ClearWidgets()
		{
			sprites.Clear();
		}
	}
}
