/*
 * Keeps loaded audio clips in one list per sound type and hands out the sound-data objects that
 * wrap them. A clip can be supplied by the caller, loaded from Resources, or loaded from an asset
 * bundle in a coroutine, and the first two paths reuse any entry with the same file name. Release
 * and ReleaseAll remove and dispose entries. The scene helpers load or release fixed sets of
 * tracks from the sound definition tables, and the bundle downloads must finish before the intro
 * and loop music can be paired.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Evac_SoundLoadManager : MonoBehaviour
{
	/// <summary>
	/// Only SOUND_TYPE values 0 to 2 get lists; the lookup and release methods take SOUND_TYPE.MAX
	/// to mean search every type.
	/// </summary>
	private const int kSoundTypeCount = 3;

	private Dictionary<Evac_SoundDefine.SOUND_TYPE, List<Evac_SoundData>> dic;
	
	//-----------------------------------------------
	void Awake()
	{
		// Every list is created here up front, so dic[type] can be read without a key check for
		// the three stored types.
		dic = new Dictionary<Evac_SoundDefine.SOUND_TYPE, List<Evac_SoundData>>();
		for (int i = 0; i < kSoundTypeCount; i++) {
			dic[(Evac_SoundDefine.SOUND_TYPE)i] = new List<Evac_SoundData>();
		}
	}

	//-----------------------------------------------
	private void OnDesrtoy()
	{
		ReleaseAll();
	}

	//-----------------------------------------------
	public Evac_SoundData SetAudioClip(AudioClip ac, string fileName, Evac_SoundDefine.SOUND_TYPE type, Evac_SoundDefine.CHANNEL ch, bool loop = false, float volume = 1.0f)
	{
		// An entry already stored under this name and type is returned as is, and the passed clip
		// is not applied to it.
		Evac_SoundData ret =  FindSoundDataFromName(fileName, type);
		if(ret != null){
			return ret;
		}
		
		ret = Evac_SoundData.Create(true, fileName, type, ch, loop, volume);
		ret.SetAudioClip(ac);
		
		dic[type].Add(ret);
		
		return ret;
	}
	
	
	//-----------------------------------------------
	public Evac_SoundData LoadResource(string fileName, Evac_SoundDefine.SOUND_TYPE type, Evac_SoundDefine.CHANNEL ch, bool loop = false, float volume = 1.0f)
	{
		Evac_SoundData ret =  FindSoundDataFromName(fileName, type);
		if(ret != null){
			return ret;
		}
		
		// Resources.Load gives null for a missing path and the as cast gives null for a non-audio
		// asset; either way null is returned and nothing is stored.
		AudioClip ac = Resources.Load(fileName) as AudioClip;
		if(ac == null){
			return null;
		}
		
		ret = Evac_SoundData.Create(true, fileName, type, ch, loop, volume);
		ret.SetAudioClip(ac);
		
		dic[type].Add(ret);
		
		return ret;
	}

	//-----------------------------------------------
	/// <summary>
	/// AssetBundleから読み込み
	/// </summary>
	public IEnumerator LoadAssetBundle(string dirName, string fileName, Evac_SoundDefine.SOUND_TYPE type, Evac_SoundDefine.CHANNEL ch, bool loop = false, float volume = 1.0f, System.Action<bool> resultCallback = null)
	{
        // Unlike LoadResource, no name lookup is done first, so each successful call adds a new
        // entry; the caller learns the outcome only through resultCallback, which may be null.
        int version = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(dirName, fileName);
		yield return StartCoroutine(Singleton<ResourceManager>.Instance.DownloadAndLoadAssetBundle(dirName, fileName, version,
            (AssetBundleManagerCS.AssetBundleManager asset_bundle) =>
            {
                // Runs once the bundle is available; a bundle without a clip of this name reports
                // false and stores nothing.
                AudioClip ac =  asset_bundle.LoadAudioClip(fileName);
                if (ac == null)
                {
                    if (resultCallback != null)
                    {
                        resultCallback(false);
                    }

                    return;
                }

                // The entry is created only after the clip is found, so a failed load leaves dic
                // unchanged.
                Evac_SoundData sd = Evac_SoundData.Create(false, fileName, type, ch, loop, volume);
                sd.SetAudioClip(ac);

                dic[type].Add(sd);

                if (resultCallback != null)
                {
                    resultCallback(true);
                }
            },
            () =>
            {
                // Failure handler for the download itself, reporting false in the same way as a
                // missing clip.
                if(resultCallback != null)
                {
                    resultCallback(false);
                }
            }));

	}

	//-----------------------------------------------
	public Evac_SoundData FindSoundDataFromName(string fileName, Evac_SoundDefine.SOUND_TYPE type = Evac_SoundDefine.SOUND_TYPE.MAX)
	{
		Evac_SoundData ret =  null;
		// With MAX the lists are searched in type order 0, 1, 2 and the first exact file-name
		// match wins, so a name stored under two types returns the lower type.
		if(type == Evac_SoundDefine.SOUND_TYPE.MAX)
		{
			for (int i = 0; i < kSoundTypeCount; i++) {
				ret =  dic[(Evac_SoundDefine.SOUND_TYPE)i].Find ((Evac_SoundData sd) => {
					return sd.fileName == fileName;
				});

				if(ret != null){
					return ret;
				}
			}
		}
		else
		{
			ret =  dic[type].Find ((Evac_SoundData sd) => {
				return sd.fileName == fileName;
			});
		}
		
		return ret;
	}
	
	
	//-----------------------------------------------
	public void Release(string fileName, Evac_SoundDefine.SOUND_TYPE type = Evac_SoundDefine.SOUND_TYPE.MAX)
	{
		Evac_SoundData sd =  null;
		// The search records which list held the entry so it can be removed from that list; when
		// nothing matches, type stays MAX and the method does nothing.
		if(type == Evac_SoundDefine.SOUND_TYPE.MAX)
		{
			for (int i = 0; i < kSoundTypeCount; i++) {
				sd = dic[(Evac_SoundDefine.SOUND_TYPE)i].Find ((Evac_SoundData work) => {
					return work.fileName == fileName;
				});

				if(sd != null){
					type =  (Evac_SoundDefine.SOUND_TYPE)i;
					break;
				}
			}
		}
		else
		{
			sd = dic[type].Find ((Evac_SoundData work) => {
				return work.fileName == fileName;
			});
		}
		
		if(sd != null && type != Evac_SoundDefine.SOUND_TYPE.MAX){
			dic[type].Remove(sd);
			sd.Dispose();
		}
	}
	
	//-----------------------------------------------
	public void Release(Evac_SoundData sd, Evac_SoundDefine.SOUND_TYPE type = Evac_SoundDefine.SOUND_TYPE.MAX)
	{
		// Matching here is by reference; with an explicit type, sd is removed from that list if
		// present and disposed either way.
		if(type == Evac_SoundDefine.SOUND_TYPE.MAX)
		{
			for (int i = 0; i < kSoundTypeCount; i++) {
				if(dic[(Evac_SoundDefine.SOUND_TYPE)i].IndexOf(sd) >= 0){
					type =  (Evac_SoundDefine.SOUND_TYPE)i;
					break;
				}
			}
		}

		if(sd != null && type != Evac_SoundDefine.SOUND_TYPE.MAX){
			dic[type].Remove(sd);
			sd.Dispose();
		}
	}
	
	//-----------------------------------------------
	public void ReleaseAll()
	{
		// Entries are disposed before Clear, and the emptied lists stay in dic so loading can
		// resume afterwards.
		for (int i = 0; i < kSoundTypeCount; i++) {
			foreach(Evac_SoundData sd in dic[(Evac_SoundDefine.SOUND_TYPE)i])
				{
					sd.Dispose();
				}
			
			dic[(Evac_SoundDefine.SOUND_TYPE)i].Clear();
		}
	}
	
	//-----------------------------------------------
	/// <summary>
	/// イントロとループのBGMをセットで作る
	/// </summary>
	public void SetCombineIntroLoopBGM(string introBgmName, string loopBgmName, int offset = 0)
	{
		Evac_SoundData sd_intro = FindSoundDataFromName(introBgmName, Evac_SoundDefine.SOUND_TYPE.BGM);
		Evac_SoundData sd_loop  = FindSoundDataFromName(loopBgmName , Evac_SoundDefine.SOUND_TYPE.BGM);
		// Both tracks must already be loaded as BGM; if either is missing, nothing is changed.
		if(sd_intro == null || sd_loop == null){ return; }
		
		sd_intro.SetBgmTypeIntro(loopBgmName);
		
		// The loop starts once the intro's samples have played, shifted by offset; an intro of
		// 441000 samples with offset 0 gives a 441000-sample delay, ten seconds at 44.1 kHz.
		int delaySampleCnt =  sd_intro.ac.samples + offset;
		sd_loop.SetBgmTypeLoop(delaySampleCnt);
	}

	//-----------------------------------------------
	/// <summary>
	/// タイトル用のサウンドを読み込み
	/// </summary>
	public void LoadTitleSound()
	{
		// Title music loops on the main channel; the OK effect uses BGM_MAIN and the popup effects
		// use BGM_JINGLE.
		LoadResource(Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.DEFAULT], Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_MAIN, true);
		
		LoadResource(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.OK]          , Evac_SoundDefine.SOUND_TYPE.SE, Evac_SoundDefine.CHANNEL.BGM_MAIN,   false);
		LoadResource(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.POPUP_CLOSE] , Evac_SoundDefine.SOUND_TYPE.SE, Evac_SoundDefine.CHANNEL.BGM_JINGLE, false);
		LoadResource(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.POPUP_WARNING], Evac_SoundDefine.SOUND_TYPE.SE, Evac_SoundDefine.CHANNEL.BGM_JINGLE, false);
		LoadResource(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.POPUP_OPEN]   , Evac_SoundDefine.SOUND_TYPE.SE, Evac_SoundDefine.CHANNEL.BGM_JINGLE, false);
}

	public IEnumerator LoadOutGameBgm()
	{
		Evac_SoundData sd = null;
		LoadResource(Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.DEFAULT], Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_MAIN, true);

		// The mission intro and loop pair is fetched and combined before the photo jingles are
		// loaded.
		yield return StartCoroutine (AssetDownload ());

		// Each jingle's Resources path must load, as the returned data is used without a check;
		// each is set to duck BGM_MAIN and BGM_INTRO_LOOP to duckingVolumeDefault (0.01).
		sd = LoadResource(Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.PHOTO],            Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_JINGLE, false);
		sd.SetDucking(true, Evac_SoundDefine.Bgm.duckingVolumeDefault, Evac_SoundDefine.CHANNEL.BGM_MAIN, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP);

		sd = LoadResource(Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.PHOTO_GET_COMMON], Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_JINGLE, false);
		sd.SetDucking(true, Evac_SoundDefine.Bgm.duckingVolumeDefault, Evac_SoundDefine.CHANNEL.BGM_MAIN, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP);

		sd = LoadResource(Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.PHOTO_GET_RARE],   Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_JINGLE, false);
		sd.SetDucking(true, Evac_SoundDefine.Bgm.duckingVolumeDefault, Evac_SoundDefine.CHANNEL.BGM_MAIN, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP);
	}

	public void LoadOutGameSe()
	{
		// Both item effects are stored as SE but assigned the BGM_INTRO_LOOP channel.
		LoadResource(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.ITEM_BUY],  Evac_SoundDefine.SOUND_TYPE.SE, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP, false);     
		LoadResource(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.ITEM_USE],  Evac_SoundDefine.SOUND_TYPE.SE, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP, false);  
	}
		
	public void ReleaseTitleSound()
	{
		// Only the title music is released; the effects loaded by LoadTitleSound stay stored.
		Release(Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.DEFAULT], Evac_SoundDefine.SOUND_TYPE.BGM);
	}

	public void ReleaseOutGameBgm()
	{
		Release(Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.DEFAULT], Evac_SoundDefine.SOUND_TYPE.BGM);
		
		// Indices 4 and 5 are Bgm.TYPE.MISSION and MISSION_LOOP, the pair AssetDownload loads; the
		// photo jingles are not released here.
		Release(Evac_SoundDefine.Bgm.fileName[4], Evac_SoundDefine.SOUND_TYPE.BGM);
		Release(Evac_SoundDefine.Bgm.fileName[5], Evac_SoundDefine.SOUND_TYPE.BGM);
	}
	
	public void ReleaseOutGameSe()
	{
		Release(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.ITEM_BUY], Evac_SoundDefine.SOUND_TYPE.SE);
		Release(Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.ITEM_USE], Evac_SoundDefine.SOUND_TYPE.SE);
	}

	private IEnumerator AssetDownload()
	{
		// The two bundles load one after another; if either fails, SetCombineIntroLoopBGM finds no
		// entry and returns without pairing.
		yield return StartCoroutine(LoadAssetBundle ("common/sound/bgm", Evac_SoundDefine.Bgm.fileName [(int)Evac_SoundDefine.Bgm.TYPE.MISSION], Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_MAIN, true, 1f));
		yield return StartCoroutine(LoadAssetBundle ("common/sound/bgm", Evac_SoundDefine.Bgm.fileName [(int)Evac_SoundDefine.Bgm.TYPE.MISSION_LOOP], Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_MAIN, true, 1f));

		SetCombineIntroLoopBGM(Evac_SoundDefine.Bgm.fileName [(int)Evac_SoundDefine.Bgm.TYPE.MISSION], Evac_SoundDefine.Bgm.fileName [(int)Evac_SoundDefine.Bgm.TYPE.MISSION_LOOP], 0);
	}

    public IEnumerator AssetCreditDownload() 
    {
        // Credit music loops on the main channel at volume 0.3 and is not paired with an intro.
        yield return StartCoroutine(LoadAssetBundle("common/sound/bgm", Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.CREDIT], Evac_SoundDefine.SOUND_TYPE.BGM, Evac_SoundDefine.CHANNEL.BGM_MAIN, true, 0.3f));
	}

}
