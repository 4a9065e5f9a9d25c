/*
 * Wipes widgets in or out with a soft alpha edge driven by timeLine. Enabling or playing hooks
 * OnPostFillCallback into each widget's onPostFill. Each update then marks the widgets changed so
 * they refill their geometry. The callback rewrites each vertex's alpha from its horizontal
 * distance to the first vertex.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	public class FTweenNGUIGradient : FTween
	{
		public float edge;
		
		public List<UIWidget> widgets = new List<UIWidget>();
		
		private int widgetCount = 0;
		
		public FTweenNGUIGradient ()
		{
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			int length = widgets.Count;
			for(int i = 0; i < length; i++)
			{
				widgets[i].onPostFill = OnPostFillCallback;
			}
		}
		
		protected override void OnPlay()
		{
			widgetCount = widgets.Count;

			for(int i = 0; i < widgetCount; i++)
			{
				widgets[i].onPostFill = OnPostFillCallback;
			}
		}
		
		protected override void OnUpdate()
		{
			widgetCount = widgets.Count;
			for(int i = 0; i < widgetCount; i++)
			{
				widgets[i].fillGeometry = true;
				widgets[i].MarkAsChanged();
			}
		}

		// OnlyAlpha를 변경 UIWidget.cs OnFill 함수 부분 참조.
		private void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
		{
			// Example: width 100, edge 20 and timeLine 0.5 give enden 60 and bound 40. Vertices
			// within 40 are opaque, those from 60 on are transparent, and between them alpha is
			// tweened from 1 to 0. At timeLine 0 every vertex is transparent.
			float width = widget.width + edge;
			float enden = width * timeLine;
			float bound = enden - edge;

			int length = verts.size;
			for (int i = 0; i < length; ++i)
			{
				float dist = Mathf.Abs(verts[i].x - verts[0].x);
				float value = 1f;
				if(dist >= enden)
				{
					value = 0f;
				}else
				if(dist <= bound)
				{
					value = 1f;
				}else{
					float n = (dist - bound) / edge;
					value = FMath.Tween(tweenType, 1f, 0f, n);
				}
				
				Color32 c = widget.color;
				// RGB comes from the widget's color. The computed alpha replaces its alpha.
				cols[i] = new Color32(c.r, c.g, c.b, (byte)Mathf.FloorToInt(255f * value));
			}
		}
		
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
