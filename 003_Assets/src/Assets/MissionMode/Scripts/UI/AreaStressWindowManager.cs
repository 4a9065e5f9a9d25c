/*
 * Drives the result screen's area-stress display. AreaStressWindowManager picks the first-clear,
 * normal or event window, hides the other roots, and forwards per-frame updates and visibility to
 * that AreaStressWindow. AreaStressData binds one area row's labels by scene path. SetAreaData
 * fills the row's name and change value, and SetAreaStress then reveals the stress and change
 * labels, so SetAreaData must run first.
 */
using UnityEngine;

public class AreaStressData
{
	private UILabel m_AreaStress;
	private UILabel m_DiffValue;
	private string m_Path = string.Empty;
	public bool isEndCount = false;

	/// <summary>
	/// The row path is the window root plus AreaName0 and the index, so index 3 of a NORMAL window
	/// resolves to UIRoot/UiResult_AreaStress/inWindow/AreaName03. The stress value label starts
	/// hidden.
	/// </summary>
	public AreaStressData(int i_Areaindex, AreaStressWindow.eWindowType i_WindowType)
	{
		if (i_WindowType == AreaStressWindow.eWindowType.FIRST)
		{
			m_Path = string.Format("UIRoot/UiResult_AreaStress_First/inWindow/AreaName0{0}", i_Areaindex);
		}
		else if (i_WindowType == AreaStressWindow.eWindowType.NORMAL)
		{
			m_Path = string.Format("UIRoot/UiResult_AreaStress/inWindow/AreaName0{0}", i_Areaindex);
		}
		
		m_AreaStress = GameObject.Find(m_Path + "/Value").GetComponent<UILabel>();
		m_AreaStress.gameObject.SetActive(false);
	}

	public void SetActive(bool i_Active)
	{
		GameObject.Find(m_Path).SetActive(i_Active);
	}

	public void SetAreaData(string i_AreaName, float i_DiffValue)
	{
		GameObject.Find(m_Path + "/AreaName").GetComponent<UILabel>().text = i_AreaName;

		// A non-negative change goes to the DownValue label with a sign: 2.5 shows "+2.5", and
		// zero shows "+0.0" in white. RiseValue is then hidden. A negative change goes to
		// RiseValue, so -1.5 shows "-1.5", and DownValue is hidden.
		if (i_DiffValue >= 0.0f)
		{
			m_DiffValue = GameObject.Find(m_Path + "/DownValue").GetComponent<UILabel>();
			m_DiffValue.text = i_DiffValue.ToString("+0.0");
			if (i_DiffValue == 0.0f)
			{
				m_DiffValue.color = Color.white;
			}

			GameObject.Find(m_Path + "/RiseValue").SetActive(false);
		}
		else
		{
			m_DiffValue = GameObject.Find(m_Path + "/RiseValue").GetComponent<UILabel>();
			m_DiffValue.text = i_DiffValue.ToString("0.0");

			GameObject.Find(m_Path + "/DownValue").SetActive(false);
		}
		
		// The chosen change label stays hidden until SetAreaStress shows it.
		m_DiffValue.gameObject.SetActive(false);
	}

	public void SetAreaStress(float i_Value)
	{
		if (!m_AreaStress.gameObject.activeSelf)
		{
			m_AreaStress.gameObject.SetActive(true);
		}
		if (!m_DiffValue.gameObject.activeSelf)
		{
			m_DiffValue.gameObject.SetActive(true);
		}
		m_AreaStress.text = i_Value.ToString("0.0");
		m_AreaStress.color = UIMissionCommon.GetAreaStressColor(i_Value);
	}
}

public class AreaStressWindowManager
{
	private AreaStressWindow m_Window;

	public AreaStressWindowManager(bool i_IsFirstClear, bool i_IsEventMission, Result.eResultType i_ResultType)
	{
		// A retired run shows no area-stress window. Both roots are hidden and m_Window stays
		// null, so both properties report false and Update and SetActive do nothing.
		if (i_ResultType == Result.eResultType.RETIRE)
		{
			m_Window = null;
			GameObject.Find(Result.ROOT_AREA_STRESS_F).SetActive(false);
			GameObject.Find(Result.ROOT_AREA_STRESS).SetActive(false);
			return;
		}

		// Event missions take precedence over first clear. They reuse the first-clear root but
		// hide its frame, inner window and touch area.
		if (i_IsEventMission)
		{
			m_Window = new AreaStressWindow(Result.ROOT_AREA_STRESS_F, AreaStressWindow.eWindowType.EVENT, i_ResultType);
			Transform root = GameObject.Find(Result.ROOT_AREA_STRESS_F).transform;
			root.FindChild("Frame01").gameObject.SetActive(false);
			root.FindChild("inWindow").gameObject.SetActive(false);
			root.FindChild("TouchScreen").gameObject.SetActive(false);
			GameObject.Find(Result.ROOT_AREA_STRESS).SetActive(false);
		}
		else if (i_IsFirstClear)
		{
			m_Window = new AreaStressWindow(Result.ROOT_AREA_STRESS_F, AreaStressWindow.eWindowType.FIRST, i_ResultType);
			GameObject.Find(Result.ROOT_AREA_STRESS).SetActive(false);
			GameObject.Find(Result.ROOT_EVENT_MISSION).SetActive(false);
		}
		else
		{
			m_Window = new AreaStressWindow(Result.ROOT_AREA_STRESS, AreaStressWindow.eWindowType.NORMAL, i_ResultType);
			GameObject.Find(Result.ROOT_AREA_STRESS_F).SetActive(false);
		}
	}

	public bool IsEndCountAll
	{
		get { return m_Window != null ? m_Window.IsEndCountAll : false; }
	}

	public bool IsEndAnimationAll
	{
		get { return m_Window != null ? m_Window.IsEndAnimationAll : false; }
	}

	public void Update(bool i_IsTouch)
	{
		if (m_Window == null) { return; }
		m_Window.Update(i_IsTouch);
	}

	public void SetActive(bool i_Active)
	{
		if (m_Window == null) { return; }
		m_Window.SetActive(i_Active);
	}
}
