/*
 * Bridges the game's own sound manager and Utage's sound manager. A lazily created single
 * component copies the game's mute settings into Utage and plays fixed sound effects by index from
 * Se.fileName. Each sound method returns early when the game's sound manager is missing.
 */
using UnityEngine;

using Evac_SoundDefine;
using Utage;


public class ScenarioSound : MonoBehaviour
{
    private static ScenarioSound instance;

    /// <summary>
    /// oldのUIから使われている物
    /// </summary>
    /// <returns></returns>
    public static ScenarioSound GetInstance()
    {
        // Created on first use on a new GameObject named ScenarioSound; the static field keeps it
        // for later calls.
        if (null == instance)
        {
            GameObject obj = new GameObject("ScenarioSound");
            instance = obj.AddComponent<ScenarioSound>();
        }

        return instance;
    }

    public void SetMuteState()
    {
        if (Singleton<SoundManager>.Instance == null)
        {
            return;
        }

        // Each Utage channel copies the mute flag of a game sound type; ambience follows the SE
        // setting.
        bool mute = Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE);
        Utage.SoundManager.GetInstance().SetMuteState(Utage.SoundManager.SoundType.Se, mute);
        mute = Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.BGM);
        Utage.SoundManager.GetInstance().SetMuteState(Utage.SoundManager.SoundType.Bgm, mute);
        mute = Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE);
        Utage.SoundManager.GetInstance().SetMuteState(Utage.SoundManager.SoundType.Ambience, mute);
        mute = Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.VOICE);
        Utage.SoundManager.GetInstance().SetMuteState(Utage.SoundManager.SoundType.Voice, mute);
    }

    public void PlayOK()
    {
        if (Singleton<SoundManager>.Instance == null)
        {
            return;
        }

        // Plays the entry at a fixed index of Se.fileName; PlayOpen and PlayClose do the same with
        // other indices.
        Singleton<SoundManager>.Instance.PlaySE(Se.fileName[0]);
    }

    /// <summary>
    /// 開くサウンド
    /// </summary>
    public void PlayOpen()
    {
        if (Singleton<SoundManager>.Instance == null)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlaySE(Se.fileName[5]);
    }

    /// <summary>
    /// 閉じるサウンド
    /// </summary>
    public void PlayClose()
    {
        if (Singleton<SoundManager>.Instance == null)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlaySE(Se.fileName[3]);
    }


}
