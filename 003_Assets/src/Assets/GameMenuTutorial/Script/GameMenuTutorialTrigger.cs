/*
 * Routes a click on this object's collider, once the GlobalDataManager input check passes, either
 * to the general button handler or to the tutorial's next step.
 */
using UnityEngine;

/*	GameMenuTutorialTrigger コライダーのOnClickでNextを呼ぶ.
*/
public class GameMenuTutorialTrigger : MonoBehaviour
{
	public bool isGeneral = true;
	private void OnClick()
	{
		if(! Singleton<GlobalDataManager>.Instance.enableInputWithStartInput(0.1f)) return;
		if( isGeneral == true )
		{
			Singleton<GlobalDataManager>.Instance.GeneralUIButtonProcess();
		}
		else
		{
			GameMenuTutorialManager.NextFromColliderManager();
		}
	}}
