/*
 * Tweens local position from from to to and adds a sine arc to y that peaks at height halfway
 * through.
 */
using UnityEngine;

namespace CynoLor
{
	public class FTweenJump : FTween
	{
		public float height = 0f;

		// 초기 위치로 시작할 것 인가?
		public bool initOnEnable = false;

		public bool relative = false;

		public Vector3 from = Vector3.one;

		public Vector3 to = Vector3.one;



		private Vector3 defaultPosition = Vector3.one;

		protected override void OnEnable()
		{
			base.OnEnable();
			if(initOnEnable)
			{
				this.localPosition = from;
			}
		}

		protected override void OnPlay()
		{
			defaultPosition = this.localPosition;
		}

		protected override void OnUpdate()
		{
			Vector3 value = FMath.TweenVec3(tweenType, from, to, timeLine);
			if(relative)
			{
				value = value + defaultPosition;
			}
			// sin(timeLine·π) is 0 at timeLine 0 and 1 and is 1 at 0.5, so with height 2 the arc
			// adds 0, then 2, then 0. The arc is added after the relative offset.
			float sin = Mathf.Sin(timeLine * Mathf.PI) * height;
			value.y += sin;
			localPosition = value;
		}

	}
}
