/*
 * Describes one sound: its clip, channel, loop and volume, pitch range, ducking of BGM channels,
 * and intro or loop BGM mode. Create builds an instance with pitch 1, NORMAL BGM type and no intro
 * delay, and the Set methods adjust it afterwards. The clip is attached separately through
 * SetAudioClip. Dispose drops the clip and unloads it only when isResource is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evac_SoundDefine;

public class Evac_SoundData : IDisposable
{
	public AudioClip					ac						{ get; private set; }
	public bool							isResource				{ get; private set; }
	public string						fileName				{ get; private set; }
	public SOUND_TYPE					type					{ get; private set; }
	public CHANNEL						ch						{ get; private set; }
	public bool							loop					{ get; private set; }
	public float						volume					{ get; private set; }
	/// <summary>
	/// Each read draws a new random value between pitchMin and pitchMax inclusive; after
	/// SetPitch(1.2f) both ends are 1.2, so every read returns 1.2.
	/// </summary>
	public float						pitch					{ get { return UnityEngine.Random.Range(pitchMin, pitchMax); } }
	private float						pitchMin =				1;
	private float						pitchMax =				1;
	public BGM_TYPE						bgmType					{ get; private set; }
	public int							introDelay				{ get; private set; }
	public string						loopModeFileName		{ get; private set; }
	public bool							isDucking				{ get; private set; }
	public float						duckingVolume			{ get; private set; }
	/// <summary>
	/// Stays null until SetDucking is called with enable true.
	/// </summary>
	public List<CHANNEL>				duckingBgmCh;

	public static Evac_SoundData Create(bool isResource_,
									 string fileName_,
									 SOUND_TYPE type_,
									 CHANNEL ch_,
									 bool loop_ = false,
									 float volume_ = 1.0f)
	{
		Evac_SoundData ret =  new Evac_SoundData();

		ret.isResource    = isResource_;
		ret.fileName      = fileName_;
		ret.type          = type_;
		ret.ch            = ch_;
		ret.loop          = loop_;
		ret.volume        = volume_;
		ret.SetPitch(1);
		ret.bgmType       = BGM_TYPE.NORMAL;
		ret.introDelay    = 0;
		
		return ret;
	}
	
	
	/// <summary>
	/// Only clips marked isResource are unloaded through Resources; other clips only lose this
	/// reference. SuppressFinalize then stops the finalizer from running.
	/// </summary>
	public void Dispose()
	{
		if(ac != null){
			if(isResource){
				Resources.UnloadAsset(ac);
			}
			ac =  null;
		}
		
		GC.SuppressFinalize(this);
	}

	~Evac_SoundData()
	{
		// Runs on the finalizer thread: engine APIs are main-thread only, so only the reference is dropped here.
		if((object)ac != null){
			ac =  null;
		}
	}

	public void SetAudioClip(AudioClip ac_)
	{
		ac =  ac_;
	}

	public void SetPitch(float p)
	{
		SetPitchRange(p, p);
	}

	public void SetPitchRange(float min, float max)
	{
		pitchMin =  min;
		pitchMax =  max;
	}

	/// <summary>
	/// Disabling leaves the earlier duckingVolume and channel list as they were; enabling replaces
	/// the list with a copy of the given channels, which is empty if none are passed.
	/// </summary>
	public void SetDucking(bool enable, float volume, params CHANNEL[] bgmch)
	{
		isDucking =  enable;
		if(isDucking){
			duckingVolume =  volume;
			duckingBgmCh =  new List<CHANNEL>();

			for(int i  = 0; i < bgmch.Length; i++){
				duckingBgmCh.Add(bgmch[i]);
			}
		}
	}

	/// <summary>
	/// Intro mode forces loop off, overriding the value given to Create.
	/// </summary>
	public void SetBgmTypeIntro(string loopFileName)
	{
		bgmType =  BGM_TYPE.INTRO;
		loopModeFileName =  loopFileName;
		loop =  false;
	}

	/// <summary>
	/// Loop mode moves the sound to the BGM_INTRO_LOOP channel whatever channel was given to
	/// Create, and stores delay as introDelay.
	/// </summary>
	public void SetBgmTypeLoop(int delay)
	{
		bgmType =  BGM_TYPE.LOOP;
		introDelay =  delay;
		ch =  CHANNEL.BGM_INTRO_LOOP;
	}
}
