using UnityEngine;

namespace CynoLor
{
	public class FTweenPosition : FTween
	{
		// 초기 위치로 시작할 것 인가?
		public bool initOnEnable = false;

		// 초기 설정된 위치를 기반으로 이동한다. from + position, to + position
		public bool relative = false;

		// from + relative 적용 전에 회전을 적용시킨다. position = Quaternion.Euler(rotation) * position
		public bool relativeRotation = false;


		public Vector3 from = Vector3.zero;

		public Vector3 to = Vector3.zero;


		// relative에 의해 변경 되었을때
		private Vector3 defaultPosition = Vector3.zero;

		public FTweenPosition()
		{

		}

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
			// Captured at each play; relative adds the tweened value to this.
			defaultPosition = this.localPosition;
		}

		protected override void OnUpdate()
		{
			Vector3 value = FMath.TweenVec3(tweenType, from, to, timeLine);
			// 회전이 존재한다면..
			if(relativeRotation)
			{
				// Uses the object's current localRotation, read every frame. It is applied before
				// the relative offset, so defaultPosition itself is not rotated.
				value = localRotation * value;
			}
			// 상대값이라면
			if(relative)
			{
				value = value + defaultPosition;
			}
			localPosition = value;
		}
	}
}
