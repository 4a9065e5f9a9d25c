/*
 * Numbers the three sound kinds from zero; MAX counts them and means all.
 */
namespace Evac_SoundDefine
{
	/// <summary>
	/// 音声の種類（Evac_SoundLoadManagerの管理リストの添字）
	/// </summary>
	public enum SOUND_TYPE
	{
		BGM		= 0,
		SE		= 1,
		VOICE	= 2,
		//////////////////////////////
		MAX,			// 種類数（指定なしの場合は全種類を対象にする）
	}
}
