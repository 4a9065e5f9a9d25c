/*
 * Records a low- or high-pass filter's cutoff and a fade timeline measured in realtimeSinceStartup
 * seconds. The begin methods set inTime to now plus the fade-in length and use -1 for the out and
 * end times, meaning no end is scheduled. FilterEnd fills in those two times later. SetFrequency
 * only applies the value it is given; nothing here moves the cutoff over time. SetFrequency and
 * DisableFilter need the matching Unity component set first through LowpassFilter or
 * HighpassFilter.
 */
using UnityEngine;

public class OBMEREX_AudioFilter
{
	public enum Filter
	{
		Low,
		High
	}

	public float cutoffFrequency;
	public float inDuaration;
	public float outDuaration;

	public const float CutoffRequencyDafult = 1000.0f;

	/// <summary>
	/// Defaults to Low, so calling SetFrequency or DisableFilter before any begin method uses an
	/// unset lowpass component.
	/// </summary>
	private OBMEREX_AudioFilter.Filter filter;
	private float frequency;

	private float inTime;
	private float outTime;
	private float endTime;

	public OBMEREX_AudioFilter(float _cutoffFrequency, float _inDuaration, float _outDuaration)
	{
		this.cutoffFrequency = _cutoffFrequency;
		this.inDuaration = _inDuaration;
		this.outDuaration = _outDuaration;
	}

	AudioLowPassFilter lowpassFilter;
	AudioHighPassFilter highpassFilter;

	//---------------------------------------
	// method
	//---------------------------------------
	public void SetFrequency(float _frequency)
	{
		this.frequency = _frequency;
		if (this.filter == Filter.Low)
		{
			this.lowpassFilter.cutoffFrequency = this.frequency;
		}
		else if (this.filter == Filter.High)
		{
			this.highpassFilter.cutoffFrequency = this.frequency;
		}
	}
	public float GetFrequency()
	{
		return(this.frequency);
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

	public void LowpassFilter(AudioLowPassFilter _filter, float _cutoffFrequency, float _inDuaration, float _outDuaration)
	{
		this.lowpassFilter = _filter;
		this._FilterBegin(Filter.Low, _cutoffFrequency, _inDuaration, _outDuaration);
	}

	public void HighpassFilter(AudioHighPassFilter _filter, float _cutoffFrequency, float _inDuaration, float _outDuaration)
	{
		this.highpassFilter = _filter;
		this._FilterBegin(Filter.High, _cutoffFrequency, _inDuaration, _outDuaration);
	}

	public void FilterEnd()
	{
		// Starts the fade-out now: at time 20 with outDuaration 1.5, outTime is 20 and endTime is
		// 21.5.
		this.outTime = Time.realtimeSinceStartup;
		this.endTime = this.outTime + this.outDuaration;
	}

	public void DisableFilter()
	{
		if (this.filter == Filter.Low)
		{
			this.lowpassFilter.enabled = false;
		}
		else if (this.filter == Filter.High)
		{
			this.highpassFilter.enabled = false;
		}
	}

	//---------------------------------------
	// Local method.
	//---------------------------------------
	void _FilterBegin(Filter _filter, float _cutoffFrequency, float _inDuaration, float _outDuaration)
	{
		this.filter = _filter;
		this.cutoffFrequency = _cutoffFrequency;
		this.inDuaration = _inDuaration;
		this.outDuaration = _outDuaration;

		this.inTime = Time.realtimeSinceStartup + this.inDuaration;
		// -1 marks that no fade-out has been scheduled yet.
		this.outTime = -1.0f;
		this.endTime = -1.0f;
	}

	/// <summary>
	/// Neither the filter type nor the component is set here. At time 10 with in 0.5, filter time 2
	/// and out 1, the times become 10.5, 12.5 and 13.5.
	/// </summary>
	void FilterForTime(Filter _filter, float _cutoffFrequency, float _inDuaration, float _outDuaration, float _filterTime)
	{
		this.cutoffFrequency = _cutoffFrequency;
		this.inDuaration = _inDuaration;
		this.outDuaration = _outDuaration;

		this.inTime = Time.realtimeSinceStartup + this.inDuaration;
		this.outTime = this.inTime + _filterTime;
		this.endTime = this.outTime + this.outDuaration;
	}
}
