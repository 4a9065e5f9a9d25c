/*
 * Builds a fixed list of 21 rows with three sprites each, one per column. Each cell's sprite name
 * comes from imageTable, picked by the index in reelTable. Cells are laid out 100 units apart
 * across and 40 units apart down. OnEnable resets the panel clip range each time the object is
 * enabled.
 */
using System;
using UnityEngine;

public class ReelListLoad : MonoBehaviour 
{
	public UnityEngine.Object reelListPrefab;

	private static int REELLIST_REEL_INIT_POS_X = -100;
	private static int REELLIST_REEL_INIT_POS_Y = 660;
	private static int REELLIST_REEL_WIDTH = 100;
	private static int REELLIST_REEL_HEIGHT = 40;
	private static string REELLIST_SPRITENAME_SEV = "art_p006_00";
	private static string REELLIST_SPRITENAME_BAR = "art_p005_00";
	private static string REELLIST_SPRITENAME_BEL = "art_p002_00";
	private static string REELLIST_SPRITENAME_JUG = "art_p004_00";
	private static string REELLIST_SPRITENAME_GRA = "art_p000_00";
	private static string REELLIST_SPRITENAME_CHE = "art_p003_00";
	private static string REELLIST_SPRITENAME_REP = "art_p001_00";

	public UIPanel reelPanel;


	void OnEnable()
	{
		reelPanel.clipRange = new UnityEngine.Vector4(0, 900, 600, 460);
	}

	void Start()
	{
		string[] imageTable = new string[]
		{ REELLIST_SPRITENAME_SEV, REELLIST_SPRITENAME_BAR, REELLIST_SPRITENAME_BEL, REELLIST_SPRITENAME_JUG, REELLIST_SPRITENAME_GRA, REELLIST_SPRITENAME_CHE, REELLIST_SPRITENAME_REP};

		// Each row holds three indices into imageTable, one per column, so every value must stay
		// between 0 and 6.
		int[,] reelTable = new int[,]{
			{2,6,4},{0,0,0},{6,4,1},{4,5,2},{6,6,6},{4,2,4},{1,4,3},{5,5,2},
			{4,6,6},{6,1,4},{4,4,3},{0,5,2},{3,3,6},{4,6,4},{6,0,3},{4,4,2},
			{5,5,6},{1,6,4},{4,2,3},{6,4,2},{4,5,6}
		};

		// The bounds of 21 and 3 are hard-coded and must match reelTable's size.
		for (int i = 0; i < 21; i++) {
			for (int j = 0; j < 3; j++) {

				GameObject reelItem = Instantiate (reelListPrefab) as GameObject;
				UISprite sprite = reelItem.GetComponent<UISprite> ();
				// Only the row index is appended, so the three cells in a row share one name.
				reelItem.name = reelItem.name + i;
				reelItem.transform.parent = this.transform;

				sprite.spriteName = imageTable[reelTable[i,j]];
				// For example, i = 2 and j = 1 give x = -100 + 100 = 0 and y = 660 - 80 = 580, at
				// z = -5.
				reelItem.transform.localPosition = new Vector3 (
					                                   REELLIST_REEL_INIT_POS_X + j * REELLIST_REEL_WIDTH,
					                                   REELLIST_REEL_INIT_POS_Y - REELLIST_REEL_HEIGHT * i, -5);
				reelItem.transform.localScale = new Vector3 (46, 26, 1);
					
			}
		}

	}
}
