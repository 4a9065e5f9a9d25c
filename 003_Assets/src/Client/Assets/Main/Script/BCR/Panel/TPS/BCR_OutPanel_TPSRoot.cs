/// <summary>
/// TPS panel root where both popup entry points open the equipment popup with argument 0. The
/// stage-select path first runs four private checks that each return true, and all three
/// animation-end overrides are empty.
/// </summary>
public class BCR_OutPanel_TPSRoot : BCR_PanelRootBase
{
	public void OpenPopup_SetEquipment()
	{
		m_layout_popup.Open_SetEquipment(0);
	}

	public void OpenPopup_StageSelect()
	{
		if (CheckEquipment() && CheckWeight() && CheckLevelUp() && CheckCost())
		{
			m_layout_popup.Open_SetEquipment(0);
		}
	}

	protected override void AnimationEnd()
	{
	}

	protected override void FromAnimationEnd()
	{
	}

	protected override void ToAnimationEnd()
	{
	}

	private bool CheckEquipment()
	{
		return true;
	}

	private bool CheckWeight()
	{
		return true;
	}

	private bool CheckLevelUp()
	{
		return true;
	}

	private bool CheckCost()
	{
		return true;
	}
}
