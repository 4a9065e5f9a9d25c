/// <summary>
/// ゲームクリア時のボーナス.
/// BCR_TPS_UIPlayBonusNotice.ClearBonusToIconType と BCR_TPS_ResultMain.ClearBonusContentsTable の番号.
/// </summary>
public enum BCR_TPS_ClearBonus
{
	/// <summary>
	/// Members take implicit values 0 to 13 in this order, so inserting or moving one shifts every
	/// later index those tables use.
	/// </summary>
	HandGunMaster,
	AssaultRifleMaster,
	MachineGunMaster,
	SubMachineGunMaster,
	SniperRifleMaster,
	ShotGunMaster,
	RocketLauncherMaster,
	GrenadeMaster,
	NoDamageClear,
	SkullFullComplete,
	DemolitionMan,
	Terminator,
	ComboMaster,
	Assassin,
}
