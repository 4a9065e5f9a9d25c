using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	/// <summary>
	/// Tweens the width and height of the listed NGUI sprites. With none listed it falls back to
	/// the sprite on this object.
	/// </summary>
	public class FTweenNGUIDimention : FTween
	{
		// 초기 소속된 위젯으로 시작할 것 인가?
		public bool initOnEnable = false;

		// 해당 위젯을 저장한 리스트
		public List<UIBasicSprite> sprites = new List<UIBasicSprite>();

		public Vector2 from = new Vector2(100f, 100f);

		public Vector2 to = new Vector2(100f, 100f);


		public FTweenNGUIDimention ()
		{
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
				int length = sprites.Count;
				for(int i = 0; i < length; i++)
				{
					// FloorToInt rounds down, so 99.7 becomes 99 and the size moves in whole
					// pixels.
					sprites[i].SetDimensions(Mathf.FloorToInt(from.x), Mathf.FloorToInt(from.y));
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
					// No sprite found: play returns and from is not applied.
					return;
				}
			}
			int length = sprites.Count;
			for(int i = 0; i < length; i++)
			{
				sprites[i].SetDimensions(Mathf.FloorToInt(from.x), Mathf.FloorToInt(from.y));
			}
		}
		
		protected override void OnUpdate()
		{
			Vector2 dim = FMath.TweenVec2(tweenType, from, to, timeLine);
			int length = sprites.Count;
			for(int i = 0; i < length; i++)
			{
				sprites[i].SetDimensions(Mathf.FloorToInt(dim.x), Mathf.FloorToInt(dim.y));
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
				// A null or already-listed sprite removes the entry at index instead, shifting
				// later entries down. index must be in range, since sprites[index] is read first.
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
