/*
 * The object's local position moves along a jump arc from startPosition to endPosition. x and y
 * move linearly with elapsed time, and a sine bump of the given height, peaking halfway, is added
 * to y. Play resets the timers, and Update first waits out startDelay before advancing the arc,
 * using scaled frame time or, with ignoreTimeScale, real time. At the end it optionally sends
 * endCallbackFunction to sendObject, then destroys, deactivates or disables itself.
 */
using UnityEngine;

public class TweenJump : MonoBehaviour
{
	public bool EndDisable;
	public bool EndDestroy = true;
	public Vector2	startPosition;
	public Vector2	endPosition;
	public float height;
	public float startDelay;
	public float duration;

	public GameObject sendObject;							// コールバック関数 の呼び出しオブジェクト
	public string endCallbackFunction;	// 終了時のコールバック関数名
	public bool automaticPlay;
	public bool ignoreTimeScale;
	
	private float nowDuration;
	public bool isPlaying { get { return this._isPlaying; } }
	private bool _isPlaying = false;
	private float realTimeInterval;

	private float delayTime;
	
	public void SetTween(Vector2 start, Vector2 end,float hei, float dur)
	{
		this.startPosition = start;
		this.endPosition = end;
		this.height = hei;
		this.duration = dur;
	}
	
	/// <summary>
	/// While already playing this does nothing, so a second Play cannot restart a tween in
	/// progress.
	/// </summary>
	public void Play()
	{
		if (this._isPlaying == false)
		{
			this._isPlaying = true;
			this.nowDuration = 0.0f;

			this.delayTime = 0.0f;
			
			//カメラの状態に依存しない細かい時間取得システム（ポーズ時に必須）
			this.realTimeInterval = Time.realtimeSinceStartup;
		}
	}
	
	private float tween(float nowtime,float time,float start,float end ){
		return (end-start)*nowtime/time+start;
	}
	
	private float easeInQuad(float nowtime, float time, float start, float end)
	{
		var tweenTime = nowtime / time;
		
		return (end - start) * tweenTime * tweenTime + start;
	}
	
	private float easeOutQuad(float nowtime, float time, float start, float end)
	{
		var tweenTime = nowtime / time;
		
		return -(end - start) * tweenTime * (tweenTime - 2.0f) + start;
	}
	
	void Start()
	{
		if (this.automaticPlay)
		{
			this.Play();
		}

	}
	
	void Update(){

		if( this._isPlaying ){

			if (this.ignoreTimeScale)
			{
				// Real-time mode adds the time since the previous Update, read from
				// realTimeInterval, which is refreshed at the end of every Update, so a zero
				// timeScale does not stop it.
				this.delayTime += Time.realtimeSinceStartup - this.realTimeInterval;
			}
			else
			{
				this.delayTime += Time.deltaTime;
			}
			
			if(this.delayTime >= this.startDelay)
			{
			
				var tweenY = 0.0f;
	
				// Clamping before evaluation makes the last frame land on endPosition, with the
				// sine term back near 0 at sin π.
				if (this.nowDuration > this.duration) this.nowDuration = this.duration;
	
				// A non-positive duration leaves the arc height at zero.
				if( this.duration > 0 ){
					// For example, with height 100 and duration 1, at 0.5 s the offset is
					// sin(0.5π)·100 = 100, the peak.
					tweenY = Mathf.Sin(this.nowDuration / this.duration * Mathf.PI) * this.height;
				}
				
				var x = this.tween(this.nowDuration,this.duration,this.startPosition.x,this.endPosition.x);
          		var y = this.tween(this.nowDuration,this.duration,this.startPosition.y,this.endPosition.y);

	            // Only x and y are driven; z is kept from the current local position.
	            this.gameObject.transform.localPosition = new Vector3(x, y + tweenY, this.gameObject.transform.localPosition.z);
				
				if(this.nowDuration >= this.duration){
					this._isPlaying = false;
					
					
					if (this.sendObject == null)
					{
						if( this.EndDestroy == true ) GameObject.Destroy(gameObject);
						else if( this.EndDisable == true ) this.gameObject.SetActive(false);
						else enabled = false;
					}
					else
					{
						if (string.IsNullOrEmpty(this.endCallbackFunction))
						{
							if( this.EndDestroy == true ) GameObject.Destroy(gameObject);
							else if( this.EndDisable == true ) this.gameObject.SetActive(false);
							else enabled = false;
						}
						else
						{
							// The callback is sent before the end action; EndDestroy takes
							// priority over EndDisable, and with neither set only this component
							// is disabled.
							this.sendObject.SendMessage(this.endCallbackFunction);
							if( this.EndDestroy == true ) GameObject.Destroy(gameObject);
							else if( this.EndDisable == true ) this.gameObject.SetActive(false);
							else enabled = false;
						}
					}
				}
				
				// Time is added after evaluation, so the first active frame draws the start point.
				if (this.ignoreTimeScale)
				{
					this.nowDuration += Time.realtimeSinceStartup - this.realTimeInterval;
				}
				else
				{
					this.nowDuration += Time.deltaTime;
				}
				
			}

		}
		
		// This is refreshed on every frame, including frames spent delaying or idle.
		this.realTimeInterval = Time.realtimeSinceStartup;
		
	}
	
}
