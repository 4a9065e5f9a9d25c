using UnityEngine;

namespace CynoLor
{
	public class FTweenScale : FTween
	{
		// 초기 값으로 시작할 것 인가?
		public bool initOnEnable = false;

		// 초기 설정된 값을 기반으로 이동한다. from * scale, to * scale
		public bool relative = false;
		
		public Vector3 from = Vector3.one;
		
		public Vector3 to = Vector3.one;
		
		
		// relative에 의해 변경 되었을때
		private Vector3 defaultScale = Vector3.one;

		public FTweenScale()
		{

		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			if(initOnEnable)
			{
				this.localScale = from;
			}
		}
		
		protected override void OnPlay()
		{
			defaultScale = this.localScale;
		}
		
		protected override void OnUpdate()
		{
			Vector3 value = FMath.TweenVec3(tweenType, from, to, timeLine);
			if(relative)
			{
				// Per axis: default (2,2,2) times value (0.5,1,1) gives (1,2,2).
				value = new Vector3(defaultScale.x * value.x, defaultScale.y * value.y, defaultScale.z * value.z);
			}

			// overflow 방지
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
			// After the clamps every axis is at least 0.0001, so a negative from or to never
			// mirrors the object.
			localScale = value;
		}
	}
}
