/*
 * Plays the SE chosen by seType on click, looking its file name up by the enum's integer value.
 */
using UnityEngine;

/// <summary>
/// クリックでSEを鳴らす
/// </summary>
public class Evac_UIPlaySound : MonoBehaviour
{
	public Evac_SoundDefine.Se.TYPE seType = Evac_SoundDefine.Se.TYPE.OK;

	void OnClick()
	{
		if (enabled && Singleton<SoundManager>.Instance != null)
		{
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[(int)seType]);
		}
	}
}
