/*
 * Tweens the color, or only the alpha, of a list of SpriteRenderer targets between from and to.
 * When the list is empty, it uses the SpriteRenderer on this object. OnPlay writes the start value
 * and OnUpdate writes the tweened value each step. The color property sets every target at once.
 * AddSprite skips null and duplicates, SetSprite replaces or removes an entry, and ClearSprites
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	public class FTweenSpColor : FTween
	{
		// 초기 소속된 이미지로 Tween할 것인가?
		public bool initOnEnable = false;

		// 알파값만 변경할 것 인가?
		public bool onlyAlpha = false;

		// 해당 위젯을 저장한 리스트
		public List<SpriteRenderer> sprites = new List<SpriteRenderer>();

		public Color from = Color.white;

		public Color to = Color.white;
		
		private Color nowColor = Color.white;

		/// <summary>
		/// The alpha for alpha-only mode, kept apart from nowColor so that mode never changes what
		/// the color property returns.
		/// </summary>
		private float nowAlpha;

		public FTweenSpColor ()
		{
		}

		public Color color
		{
			get {
				return nowColor;
			}
			
			set{
				nowColor = value;
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					sprites[i].color = nowColor;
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
				var s = GetComponent<SpriteRenderer>();
				AddSprite(s);
			}
			
			// Alpha-only mode is not checked here, so initOnEnable writes the full from color.
			if(initOnEnable)
			{
				nowColor = from;
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					sprites[i].color = nowColor;
				}
			}
		}
		
		protected override void OnPlay()
		{
			if(sprites == null || sprites.Count < 1)
			{
				// 스스로를 추가한다.
				var s = GetComponent<SpriteRenderer>();
				if(s != null)
				{
					sprites.Add(s);
				}else{
					return;
				}
			}
			
			if(onlyAlpha)
			{
				nowAlpha = from.a;
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					// Each sprite's own RGB is read back and only alpha is replaced, so a tint set
					// elsewhere stays.
					Color c = sprites[i].color;
					sprites[i].color = new Color(c.r, c.g, c.b, nowAlpha);
				}
			}else{
				nowColor = from;
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					sprites[i].color = nowColor;
				}
			}
		}
		
		protected override void OnUpdate()
		{
			if(onlyAlpha)
			{
				nowAlpha = FMath.Tween(tweenType, from.a, to.a, timeLine);
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					Color c = sprites[i].color;
					sprites[i].color = new Color(c.r, c.g, c.b, nowAlpha);
				}
			}else{
				nowColor = FMath.TweenColor(tweenType, from, to, timeLine);
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					sprites[i].color = nowColor;
				}
			}
		}
		

		
		// 대상 위젯을 추가한다.
		public void AddSprite(SpriteRenderer sprite)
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
		public void SetSprite(int index, SpriteRenderer sprite)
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
				// A null sprite, or one already listed, removes the entry at index instead of
				// replacing it, and later entries move down.
				sprites.RemoveAt(index);
				return;
			}
			sprites[index] = sprite;
		}
		
		// 대상 위젯들을 초기화한다.
		public void ClearSprites()
		{
			sprites.Clear();
		}
		
	}
}
