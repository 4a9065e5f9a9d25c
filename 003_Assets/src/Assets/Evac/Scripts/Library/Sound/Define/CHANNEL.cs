namespace Evac_SoundDefine
{
	/// <summary>
	/// 再生チャンネル（各プレイヤー配列の添字）
	/// BGM・SE・VOICEはそれぞれ0番からのチャンネルを持ち、*_MAXがプレイヤー数になる。
	/// </summary>
	public enum CHANNEL
	{
		BGM_MAIN		= 0,	// メインBGM
		BGM_JINGLE		= 1,	// ジングル（メインBGMをダッキングして鳴らす）
		BGM_INTRO_LOOP	= 2,	// イントロ付きBGMのループ部分
		BGM_MAX			= 3,	// BGMプレイヤー数

		SE_MAX			= 3,	// SEプレイヤー数（0～2番のチャンネルを使う）
		VOICE_MAX		= 2,	// VOICEプレイヤー数（0～1番のチャンネルを使う）
	}
}
