/*
 * Tweens the color, or only the alpha, of a list of Unity UI Image targets between from and to.
 * When the list is empty, it falls back to the Image on this object. OnPlay sets the start value
 * and OnUpdate sets the tweened value each step. The color property pushes one color to all
 * images. AddImage skips null and duplicates, SetImage swaps or drops an entry, and ClearImages
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace CynoLor
{
	public class FTweenUIColor : FTween
	{
		// 초기 소속된 이미지로 Tween할 것인가?
		public bool initOnEnable = false;

		// 알파값만 변경할 것 인가?
		public bool onlyAlpha = false;

		// 해당 위젯을 저장한 리스트
		public List<Image> images = new List<Image>();

		public Color from = Color.white;

		public Color to = Color.white;
		
		private Color nowColor = Color.white;

		/// <summary>
		/// The current alpha in alpha-only mode. It is tracked apart from nowColor, which that mode
		/// never touches.
		/// </summary>
		private float nowAlpha;


		public FTweenUIColor ()
		{
		}

		public Color color
		{
			get {
				return nowColor;
			}
			
			set{
				nowColor = value;
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					images[i].color = nowColor;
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
				Image s = GetComponent<Image>();
				AddImage(s);
			}
			
			// onlyAlpha is not checked on this path, so the whole from color is applied.
			if(initOnEnable)
			{
				nowColor = from;
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					images[i].color = nowColor;
				}
			}
		}
		
		protected override void OnPlay()
		{
			if(images == null || images.Count < 1)
			{
				// 스스로를 추가한다.
				Image s = GetComponent<Image>();
				if(s != null)
				{
					images.Add(s);
				}else{
					return;
				}
			}
			
			if(onlyAlpha)
			{
				nowAlpha = from.a;
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					Color c = images[i].color;
					images[i].color = new Color(c.r, c.g, c.b, nowAlpha);
				}
			}else{
				nowColor = from;
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					images[i].color = nowColor;
				}
			}
		}
		
		protected override void OnUpdate()
		{
			if(onlyAlpha)
			{
				nowAlpha = FMath.Tween(tweenType, from.a, to.a, timeLine);
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					// RGB is read back from each image and only alpha is overwritten, so a tint
					// set elsewhere survives.
					Color c = images[i].color;
					images[i].color = new Color(c.r, c.g, c.b, nowAlpha);
				}
			}else{
				nowColor = FMath.TweenColor(tweenType, from, to, timeLine);
				int length = images.Count;
				for(int i = 0; i < length; i++)
				{
					images[i].color = nowColor;
				}
			}
		}
		

		
		// 대상 위젯을 추가한다.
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
		
		// 대상 위젯을 바꾼다.
		public void SetImage(int index, Image image)
		{
			// 기존 위젯과 변경하고자 하는 위젯이 같다면..
			if(images[index] == image)
			{
				return;
			}
			// 변경하고자 하는 위젯이 이미 사용중이라면..
			// 혹은
			// 변경하고자 하는 위젯값이 null이라면..
			else
				if(images.Contains(image) || image == null)
			{
				// Passing null, or an image already in the list, removes the entry at index
				// instead of replacing it, so later indices move down by one.
				images.RemoveAt(index);
				return;
			}
			images[index] = image;
		}
		
		// 대상 위젯들을 초기화한다.
		public void ClearImages()
		{
			images.Clear();
		}
		
	}
}
