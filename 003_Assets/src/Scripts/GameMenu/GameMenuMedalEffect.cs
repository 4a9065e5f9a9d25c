/*
 * Plays a chain of medal-complete effects one medal at a time. StartEffect begins at the BATTLE
 * category, CallComplete plays the next medal through completeRenew or moves on to a later
 * category, and Update advances the chain whenever completeRenew stops playing. The alphaBg
 * backdrop and the colliders tagged "COMPLETE MEDAL" stay on only while the chain is running.
 * completeRenew is handed CallMedalInfo as its callback for opening info popups.
 */
using UnityEngine;

public class GameMenuMedalEffect : MonoBehaviour
{
	public GameObject popupInfoPrefab;

	public GameMenu.GameMenuMainMedalCompleteRenew completeRenew;

	private MEDAL_CATEGORY_ID category = MEDAL_CATEGORY_ID.BATTLE;

	private bool completeEffect;

	private int completeIndex;

	public GameObject alphaBg;

	/// <summary>
	/// True once no medal is left to play in the chain.
	/// </summary>
	public bool isComplete
	{
		get
		{
			return !completeEffect;
		}
	}

	private void Start()
	{
		completeRenew.Initialize();
	}

	private void Update()
	{
		// Waits until the current effect has finished before it plays the next one.
		if (completeEffect && !completeRenew.isPlaying)
		{
			completeEffect = CallComplete();
			if (alphaBg != null)
			{
				alphaBg.SetActive(completeEffect);
			}
			Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("COMPLETE MEDAL", completeEffect);
		}
	}

	public void StartEffect()
	{
		category = MEDAL_CATEGORY_ID.BATTLE;
		completeIndex = 0;
		completeEffect = CallComplete();
		if (alphaBg != null)
		{
			alphaBg.SetActive(completeEffect);
		}
		Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("COMPLETE MEDAL", completeEffect);
	}

	/// <summary>
	/// Returns true if it started an effect, and false when no medal is left in this or any later
	/// category.
	/// </summary>
	private bool CallComplete()
	{
		bool result = false;
		CategoryMedal categoryMedal = Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Find((CategoryMedal cm) => cm.CategoryId == (int)category);
		if (categoryMedal != null && completeIndex < categoryMedal.MedalList.Count)
		{
			completeRenew.Play(CallMedalInfo, categoryMedal, categoryMedal.MedalList[completeIndex]);
			completeIndex++;
			result = true;
		}
		else
		{
			int categoryId = (int)category;
			// Tries the following ids in turn, skipping 0 and stopping when the id wraps round to
			// 1; from id 2 only id 3 is tried, and from id 3 none is.
			for (int i = 1; i < 4; i++)
			{
				categoryId = ((int)category + i) % 4;
				if (categoryId == 1)
				{
					break;
				}
				if (categoryId == 0)
				{
					continue;
				}
				categoryMedal = Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Find((CategoryMedal cm) => cm.CategoryId == categoryId);
				if (categoryMedal != null && categoryMedal.MedalList.Count > 0)
				{
					completeIndex = 0;
					category = (MEDAL_CATEGORY_ID)categoryId;
					// The index is reset to 0 and the category is known to be non-empty, so the
					// recursive call plays that category's first medal.
					result = CallComplete();
					break;
				}
			}
		}
		return result;
	}

	public GameMenu.GameMenuMainPopupWindowMedalInfo CallMedalInfo(Medal medal, bool completeInfo = false, Evac_PopupWindowManager.CloseCallback onClose = null)
	{
		Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
		GameMenu.GameMenuMainPopupWindowMedalInfo gameMenuMainPopupWindowMedalInfo = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(popupInfoPrefab, null, onClose) as GameMenu.GameMenuMainPopupWindowMedalInfo;
		gameMenuMainPopupWindowMedalInfo.Initialize(category, medal, completeInfo);
		return gameMenuMainPopupWindowMedalInfo;
	}
}
