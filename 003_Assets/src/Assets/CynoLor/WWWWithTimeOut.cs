/*
 * A WWW request is wrapped with three timeouts that the caller drives by feeding frame time into
 * AddTime: time with almost no progress, time with progress stuck at its previous value, and total
 * elapsed time, plus an optional reachability check. Connecting is a coroutine that yields each
 * frame until the request finishes, errors, times out or loses reachability. It never advances the
 * timers itself, so without AddTime calls alongside it no timeout fires. Dispose releases the
 * request, after which the accessors return empty defaults.
 */
using UnityEngine;
using System;
using System.Collections;

public class WWWWithTimeOut : IDisposable
{
	private WWW www;
	
	public bool isNonReachable { get { return this.isNonReachable_; } }
	private bool isNonReachable_;

	/// <summary>
	/// The comparisons are strict, so with a limit of 5 and 0.5 s steps a timer trips on the
	/// eleventh step (5.5 &gt; 5).
	/// </summary>
	public bool isTimeOut { get { return this.nonResponseTime > this.nonResponseTimeOut || this.nonProgressTime > this.nonProgressTimeOut || this.elapsedTime > this.forceTimeOut; } }
	public bool isNonProgress { get { return this.nonProgressTime > this.nonProgressTimeOut; } }
	public bool isNonResponse { get { return this.nonResponseTime > this.nonResponseTimeOut; } }
	public bool isTotalTimeOut { get { return this.elapsedTime > this.forceTimeOut; } }
	
	private float elapsedTime;
	private float nonResponseTime;
	private float nonProgressTime;
	private float nonResponseTimeOut;
	private float nonProgressTimeOut;
	private float forceTimeOut;
	
	private float preProgress;
	
	public bool isDone { get { if (this.www == null) return false; return this.www.isDone; } }
	/// <summary>
	/// A disposed or missing request counts as an error.
	/// </summary>
	public bool isError { get { if (this.www == null) return true; if (this.www.error != null) return true; return false; } }
	public string error { get { if (this.www == null) return null; return this.www.error; } }
	public string url { get { if (this.www == null) return null; return this.www.url; } }
	/// <summary>
	/// size and text stay 0 and null until the download completes.
	/// </summary>
	public int size { get { if(this.www == null) return 0; return this.www.isDone ? this.www.size : 0; } }
	public float progress { get { if (this.www == null) return 0.0f;  return this.www.progress; } }
	public string text { get { if (this.www == null) return null; return this.www.isDone ? this.www.text : null; } }
	public AssetBundle assetBundle { get { if (this.www == null) return null;  return this.www.assetBundle; } }
	
	private bool isReachCheck;
	private float reachCheckDelay;
	
	private bool enableResponseTimeReset;

	public WWWWithTimeOut(string url_, float nonResponseTimeOut_, float nonProgressTimeOut_, float forceTimeOut_, bool enableResponseTimeReset_ = false, bool enableReachCheck = false, float reachCheckDelay_ = 0.0f)
	{
		this.elapsedTime = 0.0f;
		this.nonResponseTime = 0.0f;
		this.nonProgressTime = 0.0f;

		this.nonResponseTimeOut = nonResponseTimeOut_;
		this.nonProgressTimeOut = nonProgressTimeOut_;
		this.forceTimeOut = forceTimeOut_;
		
		this.www = new WWW(url_);
		
		this.isReachCheck = enableReachCheck;
		this.reachCheckDelay = reachCheckDelay_;
		
		this.enableResponseTimeReset = enableResponseTimeReset_;
	}

	/// <summary>
	/// This takes an already started request, and Dispose disposes it, so the wrapper owns it from
	/// here.
	/// </summary>
	public WWWWithTimeOut(WWW www_, float nonResponseTimeOut_, float nonProgressTimeOut_, float forceTimeOut_, bool enableResponseTimeReset_ = false, bool enableReachCheck = false, float reachCheckDelay_ = 0.0f)
	{
		this.elapsedTime = 0.0f;
		this.nonResponseTime = 0.0f;
		this.nonProgressTime = 0.0f;
		
		this.nonResponseTimeOut = nonResponseTimeOut_;
		this.nonProgressTimeOut = nonProgressTimeOut_;
		this.forceTimeOut = forceTimeOut_;
		
		this.www = www_;

		this.isReachCheck = enableReachCheck;
		this.reachCheckDelay = reachCheckDelay_;
		
		this.enableResponseTimeReset = enableResponseTimeReset_;
	}

	public void AddTime(float time_ )
	{
		if (this.www == null) return;
		
		this.elapsedTime += time_;
		
		// Progress below 0.001 counts as not started and feeds the no-progress timer; a nonzero
		// value equal to last call's feeds the no-response timer.
		if (this.www.progress < 0.001f) // unity4ではwww.progressの仕様が変わってるっぽい
		{
			this.nonProgressTime += time_;
		}
		else if (this.www.progress == this.preProgress)
		{
			this.nonResponseTime += time_;
		}
		else if (this.enableResponseTimeReset)
		{
			this.nonResponseTime = 0.0f;
		}
		
		// This is kept for the next call's comparison; reachability is then sampled only after
		// reachCheckDelay seconds, and once set the flag is never cleared.
		this.preProgress = this.www.progress;
		
		// 疎通チェック
		if(this.isReachCheck && this.elapsedTime > this.reachCheckDelay &&  Application.internetReachability == NetworkReachability.NotReachable) this.isNonReachable_ = true;
	}
	
	public IEnumerator Connecting()
	{
		while(this.www != null)
		{
			// Leaving the loop does not say why; callers check isDone, isError, isTimeOut and
			// isNonReachable afterwards.
			if (this.www.isDone) break;
			if (!string.IsNullOrEmpty(this.www.error)) break;
			
			if (this.isTimeOut) break;
			if (this.isReachCheck && this.isNonReachable)  break;
			
			yield return null;
		}
	}

	public void Dispose()
	{
		// Nulling the field makes a second Dispose a no-op and ends any Connecting loop.
		if (this.www != null)
		{
			this.www.Dispose();
			this.www = null;
		}
	}
	
	
	
}
