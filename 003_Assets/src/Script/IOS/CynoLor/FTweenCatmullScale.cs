/*
 * Drives this object's local scale along a Catmull-Rom curve through points, sampled at timeLine.
 * OnPlay records the current scale. In relative mode each curve value multiplies that scale axis
 * by axis, so a point of (2,1,1) doubles only x. Point edits go through FMath.InitCatmullNodes, as
 * in the position version.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	public class FTweenCatmullScale : FTween
	{
		// 초기 위치로 시작할 것 인가?
		public bool initOnEnable = false;

		public bool relative = false;

		// 카트멀롬 첫 값은 무시되며 첫 노드도 보간 되지 않는다. 자동으로 두개씩 늘어난다.
		public List<Vector3> points = new List<Vector3>(8);

		private Vector3 defaultScale = Vector3.one;

		public FTweenCatmullScale()
		{
			points.Clear();
			int length = 4;
			for(int i=0; i < length; i++)
			{
				points.Add(Vector3.one);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(initOnEnable)
			{
				this.localScale = points[1];
			}
		}

		protected override void OnPlay()
		{
			defaultScale = this.localScale;
		}

		protected override void OnUpdate()
		{
			Vector3 value = FMath.CatmullRom(points, timeLine);
			if(relative)
			{
				value = new Vector3(defaultScale.x * value.x, defaultScale.y * value.y, defaultScale.z * value.z);
			}

			// Each axis has a floor of 0.0001, so a curve that dips to zero or below gives a tiny
			// positive scale instead of a collapsed or mirrored one.
			if(value.x < 0.0001f)
			{
				value.x = 0.0001f;
			}
			if(value.y < 0.0001f)
			{
				value.y = 0.0001f;
			}
			if(value.z < 0.0001f)
			{
				value.z = 0.0001f;
			}
			localScale = value;
		}

		public void InsertPoint(int index, Vector3 point)
		{
			points.Insert(index, point);
			FMath.InitCatmullNodes(points);
		}

		public void RemovePoint(int index)
		{
			points.RemoveAt(index);
			FMath.InitCatmullNodes(points);
		}
	}
}
