/*
 * Holds the tutorial script as static data. The outer array is indexed by chapter or section, and
 * each inner array lists that section's steps in display order. The steps are built with the Entry
 * factories. Hole rectangles use the collider manager's centred 640 by 1136 coordinates, and
 * bracketed hex codes in the text colour a span until [-].
 */
using UnityEngine;
using AssetBundleManagerCS;
using GameMenuTutorial;

public static class GameMenuTutorialData
{
	/// <summary>
	/// Empty inner arrays keep the positions of later sections fixed, so every index a caller uses
	/// stays stable; there are 21 sections. Chapter1's fourth step is a special CHARA_RELEASE step
	/// that has no text. In the first step, the Center-pivot hole (0, -500, 170, 100) has its top
	/// edge at y = -450, where its down arrow sits. The two steps near the end share a 590-wide
	/// hole with an upward arrow below it and also allow touching anywhere.
	/// </summary>
	public static GameMenuTutorial.Entry[][] entry = new GameMenuTutorial.Entry[][]
	{
		new Entry[]
		{ // Chapter1

			/* 0 */
			Entry.Create(
				0, CHARA_TYPE.NORMAL,
				"悪いが刑事課の人手不足は深刻でね。\n新米扱いはしていられない。\n\n" +
				"早速[00e0ff][MISSION][-]に出てもらう。",
				false,
				new Rect(0, -500, 170, 100),
				UIWidget.Pivot.Center,
				false,
				new ArrowData[]{ new ArrowData(0.0f, -450.0f, ARROW_DIR.DOWN) }
			),

			/* 1 */
			Entry.Create(
				0, CHARA_TYPE.NORMAL,
				"潜在犯が潜むエリアを選択するんだ。",
				false,
				new Rect(-190, 290, 170, 180),
				UIWidget.Pivot.Center,
				false,
				new ArrowData[]{ new ArrowData(-190.0f, 380.0f, ARROW_DIR.DOWN) }
			),

			/* 2 */
			Entry.Create(
				0, CHARA_TYPE.NORMAL,
				"今回、君が為すべき[MISSION]はこれだ。",
				false,
				new Rect(-90, 360, 360, 70),
				UIWidget.Pivot.Center,
				true,
				new ArrowData[]{ new ArrowData(0.0f, 390.0f, ARROW_DIR.DOWN) }
			),

			/* 3 */
			Entry.CreateExType(EX_TYPE.CHARA_RELEASE),

			/* 4 */
			Entry.Create(
				20, CHARA_TYPE.NORMAL,
				"[MISSION]は、必ず[00e0ff]決められている\nパートナー[-]と行ってもらう。\n" +
				"[MISSION]直前のパートナーとの\n会話には注意しろ。",
				false,
				new Rect(125, -200, 240, 60),
				UIWidget.Pivot.Center,
				false,
				new ArrowData[]{ new ArrowData(125.0f, -230.0f, ARROW_DIR.UP) }
			),
		},

		new Entry[] 
		{ // Chapter2
		},

		new Entry[] 
		{	// Chapter3
		},

		new Entry[] 
		{	// Chapter4_1
			
			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"エリアストレス警報が出ている時は\n注意しろ。\n[00e0ff]サイコハザード[-]が発生する可能性があるぞ。",
				false
			),
		},

		new Entry[] 
		{	// Chapter4_2
			
			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"[MISSION]を行うには、\nサポートキャラの成長も必要だ。",
				false
			),
		},

		new Entry[] 
		{	// Chapter4_3
			
			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"『巡査ドローン』の投入で\nエリアストレスレベルを低下させれば、\n" +
					"潜在犯の犯罪係数を抑制することが可能だ。",
				false
			),
		},

		new Entry[] 
		{	// Chapter4_5
		},

		new Entry[] 
		{	// Chapter4_6
		},

		new Entry[] 
		{	// Chapter4_7
		},

		new Entry[] 
		{
		},

		new Entry[] 
		{
		},

		new Entry[] 
		{
		},

		new Entry[] 
		{
		},

		new Entry[] 
		{	// Chapter4_8

			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"ここでは主に[00e0ff]監視官[-]、\n及び[00e0ff]執行官[-]のストレスケアを行う。",
				false
			),
		},

		new Entry[] 
		{	// Chapter4_9
			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"[00e0ff]監視官[INSPECTOR][-]は99.9\n[00e0ff]執行官[ENFORCER][-]は299.9\nに" +
					"犯罪係数が達した場合、\nMISSIONには出られなくなる。",
				false
			),

			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"[00e0ff]『定時ストレスケア』[-]\n[00e0ff]『臨時ストレスケア』[-]\n" +
					"[00e0ff]『セラピー受診命令』[-]\nのどれかで、\n犯罪係数を落とす必要があるぞ。",
				false
			),
		},

		new Entry[] 
		{	// Chapter4_10
			
			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"『セラピー受診命令』はデメリットなしで\n犯罪係数を減少させられるが、\n" +
					"『セラピー受診命令書』が必要になる。",
				false
			),
		},

		new Entry[] 
		{	// Chapter4_11
			
			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.NORMAL,
				"『臨時ストレスケア』は犯罪係数だけ\nではなく、[00e0ff]パラメータも減少する[-]ぞ。\n" +
					"頻繁な実行は控えることだな。",
				false
			),
		},

		new Entry[] 
		{	// Chapter4_12
			
			Entry.CreateBgFullScreen(
				-180, CHARA_TYPE.SMILE,
				"ここで与えられた条件を達成すれば、\n" +
					"[00e0ff]様々な報酬がもらえるぞ[-]。\n" +
					"更新されたら必ず確認するようにな。",
				false
			),
		},

		new Entry[] 
		{	Entry.Create(
				-180, CHARA_TYPE.NORMAL,
				"該当[STAGE]全てのエリアを\nクリアすることで、\n" +
					"初めて[00e0ff]その[STAGE]のフォトガチャ[-]が\n" +
					"引けるようになるぞ。",
				true,
				new Rect(4, 440, 590, 80),
				UIWidget.Pivot.Center,
				false,
				new ArrowData[]{ new ArrowData(0.0f, 410.0f, ARROW_DIR.UP) }
			),

			Entry.Create(
				-180, CHARA_TYPE.NORMAL,
				"フォトガチャで手に入るフォトは\nクリア評価達成でもらえるフォトと\n" +
					"[00e0ff]同じ物[-]だ。",
				true,
				new Rect(4, 440, 590, 80),
				UIWidget.Pivot.Center,
				false,
				new ArrowData[]{ new ArrowData(0.0f, 410.0f, ARROW_DIR.UP) }
			),
		},

		new Entry[] 
		{	// Chapter5
		},

		new Entry[] 
		{	// Chapter6
		}
	};
}
