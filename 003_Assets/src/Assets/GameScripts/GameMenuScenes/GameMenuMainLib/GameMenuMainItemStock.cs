/*
 * Toggles a set of label objects and plays or polls an animation on a background object; with no
 * Animation component there, playing does nothing and polling reports false.
 */
using UnityEngine;
using GameMenu;

public class GameMenuMainItemStock : MonoBehaviour {
	public GameObject[] Label;
	public GameObject TargetBG;

	/// <summary>
	/// 文字表示
	/// </summary>
	public void InObjectDraw(bool Flag)
	{
		foreach (GameObject dObj in Label)
		{
			GameMenuEvacUtility.SetActive(dObj, Flag);
		}
	}

	/// <summary>
	/// アニメ着火
	/// </summary>
	public void PlayAnime(string Name)
	{
		if (TargetBG.animation != null)
			TargetBG.animation.Play(Name);
	}

	public bool IsBGAnimation()
	{
		if (TargetBG.animation != null)
			return TargetBG.animation.isPlaying;
		return false;
	}

	void Start () {
	
	}

	void Update () {
	
	}
}
