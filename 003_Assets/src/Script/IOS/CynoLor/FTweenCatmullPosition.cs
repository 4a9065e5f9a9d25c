/*
 * Moves this object's local position along a Catmull-Rom curve through points, sampled at timeLine
 * on each update. OnPlay records the current local position, and relative mode adds it to every
 * curve value. InsertPoint and RemovePoint edit the list and then pass it to
 * FMath.InitCatmullNodes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	public class FTweenCatmullPosition : FTween
	{
		// 초기 위치로 시작할 것 인가?
		public bool initOnEnable = false;

		public bool relative = false;

		// 카트멀롬 첫 값은 무시되며 첫 노드도 보간 되지 않는다. 자동으로 두개씩 늘어난다.
		public List<Vector3> points = new List<Vector3>(8);

		private Vector3 defaultPosition = Vector3.zero;

		public FTweenCatmullPosition()
		{
			points.Clear();
			int length = 4;
			for(int i=0; i < length; i++)
			{
				points.Add(Vector3.zero);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(initOnEnable)
			{
				// points[1] is used as the start because the first entry only shapes the curve and
				// is never reached.
				this.localPosition = points[1];
			}
		}

		protected override void OnPlay()
		{
			defaultPosition = this.localPosition;
		}

		protected override void OnUpdate()
		{
			Vector3 value = FMath.CatmullRom(points, timeLine);
			if(relative)
			{
				value = value + defaultPosition;
			}
			localPosition = value;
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
