/*
 * Tweens local rotation as Euler angles from from to to, optionally added to the rotation captured
 * when play starts.
 */
using UnityEngine;

namespace CynoLor
{
	public class FTweenRotation : FTween
	{
		// 초기 회전값으로 시작할 것 인가?
		public bool initOnEnable = false;
		// 현재 회전값에 와 합산 되는가?
		public bool relative = false;
		
		public Vector3 from = Vector3.zero;

		public Vector3 to = Vector3.zero;

		// relative에 의해 변경 되었을때
		private Vector3 defaultRotation = Vector3.zero;
		
		public FTweenRotation()
		{

		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			if(initOnEnable)
			{
				this.localRotation = Quaternion.Euler(from);
			}
		}
		
		protected override void OnPlay()
		{
			defaultRotation = this.localRotation.eulerAngles;
		}
		
		protected override void OnUpdate()
		{
			Vector3 value = FMath.TweenVec3(tweenType, from, to, timeLine);
			// 상대값이라면
			if(relative)
			{
				// Angles are added as Euler vectors before conversion. For example, a start of
				// (0,90,0) plus a tweened (0,45,0) gives (0,135,0).
				value = defaultRotation + value;
			}
			localRotation = Quaternion.Euler(value);
		}

	}
}
