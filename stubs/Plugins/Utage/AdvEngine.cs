// Stand-in for Utage's AdvEngine with its data manager, config and UI manager (Madnesslabo's Utage scenario engine asset, not served).
// The scenarios are data made with Utage's tools, of which none is here: a label is ready at once (nothing to load, no label replaced)
// and a scenario that is jumped to (its label printed) has nothing to show: it waits, as Utage does at the end of a page, for the player's tap, and ends.
// The parameters, the skip/auto settings and the UI status keep what the code sets.
using UnityEngine;

namespace Utage
{
	public partial class AdvEngine : MonoBehaviour
	{
		private readonly AdvDataManager m_DataManager = new AdvDataManager();
		private readonly AdvConfig m_Config = new AdvConfig();
		private readonly AdvUiManager m_UiManager = new AdvUiManager();
		private AdvParamSetting m_Param;

		public AdvDataManager DataManager { get { return m_DataManager; } }
		public AdvConfig Config { get { return m_Config; } }
		public AdvUiManager UiManager { get { return m_UiManager; } }

		/// <summary>The scenario's parameters.</summary>
		public AdvParamSetting Param
		{
			get
			{
				if (m_Param == null) m_Param = new AdvParamSetting();
				return m_Param;
			}
		}

		/// <summary>True when no scenario is playing.</summary>
		public bool IsEndScenario { get; private set; } = true;

		public void JumpScenario(string label)
		{
			Debug.Log("[AdvEngine] scenario " + label);
			IsEndScenario = false;
		}

		// No scenario data: the player's tap on the empty page ends the scenario.
		private void Update()
		{
			if (!IsEndScenario && Input.GetMouseButtonDown(0)) IsEndScenario = true;
		}

		/// <summary>Clears what the last scenario left on screen (nothing is shown here).</summary>
		public void ClearScenarioUI()
		{
		}
	}

	public partial class AdvDataManager
	{
		/// <summary>Whether the scenario of the label is loaded, and the label to play (the label itself: none is replaced).</summary>
		public bool IsLoadEndScenarioLabel(string label, out string playLabel)
		{
			playLabel = label;
			return true;
		}
	}

	public partial class AdvConfig
	{
		public bool IsSkip { get; private set; }
		public bool IsAutoBrPage { get; private set; }

		public void ToggleSkip() { IsSkip = !IsSkip; }
		public void ToggleAuto() { IsAutoBrPage = !IsAutoBrPage; }
	}

	public partial class AdvUiManager
	{
		public enum UiStatus
		{
			Backlog,
			Hide,
			Default,
		}

		public UiStatus Status { get; set; } = UiStatus.Default;
	}
}
