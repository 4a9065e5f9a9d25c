/*
 * Records a music-ducking timeline in realtimeSinceStartup seconds, with volumePercentage as the
 * ducked target and volume as the current value that the caller sets. Ducking leaves the out and
 * end times at -1 until DuckingEnd starts the fade back. DuckingForTime schedules all three times
 * at once.
 */
using UnityEngine;

public class OBMEREX_Ducking
{
	public float volumePercentage;	// Ducking Sound's volume percent.
	public float inDuaration;
	public float outDuaration;

	/// <summary>
	/// Only changes through SetVolume; nothing in this class computes it.
	/// </summary>
	private float volume;		// Current volume.
	private float inTime;
	private float outTime;
	private float endTime;

	public OBMEREX_Ducking(float _volumePercentage, float _inDuaration, float _outDuaration)
	{
		this.volumePercentage = _volumePercentage;
		this.inDuaration = _inDuaration;
		this.outDuaration = _outDuaration;
	}

	//---------------------------------------

	public void SetVolume(float _volume)
	{
		this.volume = _volume;
	}
	public float GetVolume()
	{
		return(this.volume);
	}

	public float GetInTime()
	{
		return(this.inTime);
	}

	public float GetOutTime()
	{
		return(this.outTime);
	}

	public float GetEndTime()
	{
		return(this.endTime);
	}

	//---------------------------------------

	public void Ducking(float _volumePercentage, float _inDuaration, float _outDuaration)
	{
		this.volumePercentage = _volumePercentage;
		this.inDuaration = _inDuaration;
		this.outDuaration = _outDuaration;

		this.inTime = Time.realtimeSinceStartup + this.inDuaration;
		this.outTime = -1.0f;
		this.endTime = -1.0f;
	}

	public void DuckingForTime(float _volumePercentage, float _inDuaration, float _outDuaration, float _duckedTime)
	{
		this.volumePercentage = _volumePercentage;
		this.inDuaration = _inDuaration;
		this.outDuaration = _outDuaration;

		this.inTime = Time.realtimeSinceStartup + this.inDuaration;
		// At time 10 with in 0.5, ducked time 3 and out 1, the times become 10.5, 13.5 and 14.5.
		this.outTime = this.inTime + _duckedTime;
		this.endTime = this.outTime + this.outDuaration;
	}

	public void DuckingEnd()
	{
		// Fades back from the current time, overriding any out and end times that DuckingForTime
		// scheduled.
		this.outTime = Time.realtimeSinceStartup;
		this.endTime = this.outTime + this.outDuaration;
	}
}
