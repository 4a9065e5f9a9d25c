/*
 * Drives an orthographic camera's zoom and shake: Request and ShakeRequest set up timed effects,
 * and each Proc call advances whichever effects are active using a time step supplied by the
 * caller. Proc then writes the eased zoom position plus the current shake offset into
 * localPosition. Initialize should run first so the stored positions start from the camera's real
 * place rather than the origin, since even a shake alone writes nowZoomPos back.
 */
using UnityEngine;

//========================================================
// FOrthoCamera
//--------------------------------------------------------
namespace CynoLor
{
	public class FOrthoCamera : FBehaviour
	{
		//================================
		//member variables
		//--------------------------------
		float duration = 0f;
		float procTime = 0f;
		Vector3 prevPos = Vector3.zero;
		Vector3 nextPos = Vector3.zero;
		Vector3 nowZoomPos = Vector3.zero;
		
		float size = 1f;
		float prevSize = 1f;
		float nextSize = 1f;
		Camera myCamera = null;
		
		bool zoomReq = false;
		FTWEENTYPE tweenType = FTWEENTYPE.SININ;
		
		bool shakeReq = false;
		float shakeProcTime = 0f;
		float shakeDuration = 0f;
		float shakeElapsedTime = 0f;
		float shakeOneFrameTime = 0f;
		Vector3 shakeOffect = Vector3.zero;
		
		//================================
		//properties
		//--------------------------------
		public bool isActive {
			get { return zoomReq || shakeReq; }
		}
		
		public bool isZoomActive {
			get { return zoomReq; }
		}
		
		public bool isShakeActive {
			get { return shakeReq; }
		}
		
		public float zoomSize {
			get{ return size; }
		}
		
		public Camera master
		{
			get
			{
				// Caches the Camera on first access; ZoomProc uses myCamera directly and relies on
				// Request having gone through this getter.
				if( myCamera == null )
				myCamera = GetComponent<Camera>();
				return myCamera;
			}
		}

		//================================
		//public methods
		//--------------------------------
		public void Initialize()
		{
			nowZoomPos = nextPos = prevPos = localPosition;
		}

		public void Proc( float elapsedTime )
		{
			bool req = false;
			if( zoomReq )
			{
				ZoomProc( elapsedTime );
				req = true;
			}
			
			if( shakeReq )
			{
				ShakeProc( elapsedTime );
				req = true;
			}
			
			if( req )
			{
				localPosition = nowZoomPos + shakeOffect;
			}
		}
		
		//================================
		//private methods
		//--------------------------------
		private void ZoomProc( float elapsedTime )
		{
			//move camera
			procTime += elapsedTime;
			
			if( procTime >= duration )
			{
				zoomReq = false;
				
				// Snapping to the end values drops any overshoot from the last time step.
				myCamera.orthographicSize = nextSize;
				nowZoomPos = nextPos;
			}
			else
			{
				float t = procTime / duration;

				myCamera.orthographicSize = FMath.Tween( tweenType, prevSize, nextSize, t );
				nowZoomPos = FMath.TweenVec3( tweenType, prevPos, nextPos, t );
			}
		}
		
		private void ShakeProc( float elapsedTime )
		{
			shakeProcTime += elapsedTime;
			shakeElapsedTime += elapsedTime;
			
			if( shakeProcTime >= shakeDuration )
			{
				shakeReq = false;
				shakeOffect = Vector3.zero;
			}
			else if( shakeElapsedTime >= shakeOneFrameTime )
			{
				// Keeps the leftover time, so 0.07 s elapsed with 0.05 s per step leaves 0.02 s
				// toward the next jump.
				shakeElapsedTime %= shakeOneFrameTime;
				// The 2D point converts to a Vector3 with zero z, so the camera jitters up to 4
				// units in x and y only.
				shakeOffect = Random.insideUnitCircle * 4f;
			}
		}
		
		public void Request( float time, float size, Vector3 screenPosition)
		{
			// Repeating the current target does not restart the tween.
			if( nowZoomPos == screenPosition && this.size == size )
			{
				return;
			}
			
			tweenType = FTWEENTYPE.EASEINOUT_QUBIC;
			this.size = size;
			duration = time;
			prevSize = master.orthographicSize;
			// The size argument is a zoom factor and is stored inverted: 2 gives orthographicSize
			// 0.5, and 0.5 gives 2.
			nextSize = 1f / size;
			prevPos = localPosition;
			nextPos = screenPosition;
			procTime = 0f;
			zoomReq = true;
		}

		public void ShakeRequest( float time, float oneFrameTime )
		{
			shakeDuration = time;
			shakeOneFrameTime = oneFrameTime;
			shakeProcTime = 0f;
			shakeElapsedTime = 0f;
			shakeOffect = Vector3.zero;
			shakeReq = true;
		}
	}
}
