using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class TutorialDataManager : Singleton<TutorialDataManager>
{
	public long TutorialData { get; set; }
	public bool isSameServerAndLocal { get; set; }

	/// <summary>
	/// Determines whether this instance is need tutorial the specified tutorialType.
	/// </summary>
	public bool IsNeedTutorial(TutorialType tutorialType)
	{
		long check = TutorialData & (1L << (int)tutorialType);
		return (check == 0);
	}

	/// <summary>
	/// Adds the tutorial flag.
	/// </summary>
	public void AddTutorialFlag(TutorialType tutorialType)
	{
		TutorialData |= (1L << (int)tutorialType);
		Singleton<PlayerDataManager>.Instance.SaveTutorial(TutorialData);
	}

	/// <summary>
	/// Removes the tutorial flag.
	/// </summary>
	public void RemoveTutorialFlag(TutorialType tutorialType)
	{
		TutorialData &= ~(1 << (int)tutorialType);
	}

	/// <summary>
	/// Updates the tutorial data.
	/// </summary>
	public void UpdateTutorialData(JSONObject json)
	{
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		long lServerData = long.Parse(json.GetField("tutorial").ToString());

		//サーバー側の値とローカル側の値で確定しているものは出さない様にする
		long lLocalData = Singleton<PlayerDataManager>.Instance.GetTutorialData();
		isSameServerAndLocal = (lServerData == lLocalData);

		this.TutorialData = lServerData | lLocalData; // ローカルに登録されているデータの補正を行う
		Singleton<PlayerDataManager>.Instance.SaveTutorial(this.TutorialData);
	}

	/// <summary>
	/// Resets the tutorial data.
	/// </summary>
	public IEnumerator ResetTutorialData()
	{
		this.TutorialData = (long)1;
		Singleton<PlayerDataManager>.Instance.SaveTutorial(this.TutorialData);

		Singleton<CommunicationManager>.Instance.Send.TutorialSetProcess(this.TutorialData);
		ApiProcess apiProcess = new ApiProcess();
		yield return StartCoroutine (apiProcess.Process (CONNECTION_PROCESS.TUTORIAL_SET_PROCESS, null));
	}

	public bool CheckFirstMission()
	{
		return IsNeedTutorial(TutorialType.FIRST_RESULT);
	}
}
