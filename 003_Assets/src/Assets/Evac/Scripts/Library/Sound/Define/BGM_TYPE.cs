namespace Evac_SoundDefine
{
	/// <summary>
	/// BGMの再生形式
	/// </summary>
	public enum BGM_TYPE
	{
		NORMAL,		// 通常（単体で再生）
		INTRO,		// イントロ（再生後にループ部分へ繋ぐ）
		LOOP,		// イントロに続くループ部分
	}
}
