/*
 * Shows one of three gun-shot effects on the battle UI and hides each one again once its
 * animations stop. The constructor resolves the three roots, from the arguments or by scene path,
 * and collects their Animation components and the Eliminator and Decomposer light and gauge
 * children. It then hides all three roots. PlayAnimation activates one root, and for the
 * Eliminator and Decomposer it also picks from the battery value which single light and gauge pair
 * is visible. Update, called every frame, deactivates any active root whose collected animations
 * have all stopped.
 */
using UnityEngine;

/// <summary>
/// UI銃砲アニメーション制御クラス
/// </summary>
public class UIBattleShotAnimation
{
	private static readonly string PARALYZER_ROOT_OBJECT_PATH	= "UIRoot/UiBattle_PlayerHappoParalyzer";
	private static readonly string ELIMINATOR_ROOT_OBJECT_PATH 	= "UIRoot/UiBattle_PlayerHappoEliminator";
	private static readonly string DECOMPOSER_ROOT_OBJECT_PATH	= "UIRoot/UiBattle_PlayerHappoDecomposer";

	/// <summary>
	/// Indexes m_RootObjects, and MAX is that array's size; Update addresses the same slots
	/// directly as 0, 1 and 2.
	/// </summary>
	public enum eDominator
	{
		PARALYZER = 0,
		ELIMINATOR,
		DECOMPOSER,

		MAX
	}

	// アニメーション対象のオブジェクト
	private UnityEngine.GameObject[]	m_RootObjects = null;

	// アニメーション
	private UnityEngine.Animation[]		m_ParalyzerAnimations = null;
	private UnityEngine.Animation[]		m_EliminatorAnimations = null;
	private UnityEngine.Animation[]		m_DecomposerAnimations = null;

	// 制御対象オブジェクト
	public enum eGameObject
	{
		/// <summary>
		/// Each value indexes both GameObjectPath and m_GameObjects, so the path list must keep
		/// this order; entries 0 to 7 sit under the Eliminator root and 8 to 13 under the
		/// Decomposer root.
		/// </summary>
		ELIMINATOR_LIGHT_1 = 0,	
		ELIMINATOR_LIGHT_2,		
		ELIMINATOR_LIGHT_3,		
		ELIMINATOR_LIGHT_4,		
		ELIMINATOR_RADIAL_1,	
		ELIMINATOR_RADIAL_2,	
		ELIMINATOR_RADIAL_3,	
		ELIMINATOR_RADIAL_4,	
		DECOMPOSER_LIGHT_1,		
		DECOMPOSER_LIGHT_2,		
		DECOMPOSER_LIGHT_3,		
		DECOMPOSER_RADIAL_1,	
		DECOMPOSER_RADIAL_2,	
		DECOMPOSER_RADIAL_3,	

		MAX
	}

	// 制御対象オブジェクトのパス
	private static readonly string[] GameObjectPath = {
		"EliminatorLightAnim/Eliminator_light_01", 
		"EliminatorLightAnim/Eliminator_light_02",		 
		"EliminatorLightAnim/Eliminator_light_03",
		"EliminatorLightAnim/Eliminator_light_04",
		"EliminatorGaugeAnim/Eliminator_radial_01",
		"EliminatorGaugeAnim/Eliminator_radial_02",
		"EliminatorGaugeAnim/Eliminator_radial_03",
		"EliminatorGaugeAnim/Eliminator_radial_04",
		"DecomposerLightAnim/Decomposer_light_01",
		"DecomposerLightAnim/Decomposer_light_02",
		"DecomposerLightAnim/Decomposer_light_03",
		"DecomposerGaugeAnim/Decomposer_radial_01",
		"DecomposerGaugeAnim/Decomposer_radial_02",
		"DecomposerGaugeAnim/Decomposer_radial_03",
	
	};

	// 制御対象オブジェクト
	private UnityEngine.GameObject[]	m_GameObjects = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="i_Paralyzer">麻痺銃委縮用UIRootオブジェクト</param>
	/// <param name="i_Eliminator">排除銃委縮用UIRootオブジェクト</param>
	/// <param name="i_Decomposer">殲滅銃委縮用UIRootオブジェクト</param>
	public UIBattleShotAnimation(UnityEngine.GameObject i_Paralyzer, UnityEngine.GameObject i_Eliminator, UnityEngine.GameObject i_Decomposer)
	{
		m_RootObjects = new UnityEngine.GameObject[(int)eDominator.MAX];
		
		m_RootObjects[(int)eDominator.PARALYZER] = i_Paralyzer;
		if (m_RootObjects[(int)eDominator.PARALYZER] == null) {
			m_RootObjects[(int)eDominator.PARALYZER] = GameObject.Find(PARALYZER_ROOT_OBJECT_PATH);
		}
		
		m_RootObjects[(int)eDominator.ELIMINATOR] = i_Eliminator;
		if (m_RootObjects[(int)eDominator.ELIMINATOR] == null) {
			m_RootObjects[(int)eDominator.ELIMINATOR] = GameObject.Find(ELIMINATOR_ROOT_OBJECT_PATH);
		}
		
		m_RootObjects[(int)eDominator.DECOMPOSER] = i_Decomposer;
		if (m_RootObjects[(int)eDominator.DECOMPOSER] == null) {
			m_RootObjects[(int)eDominator.DECOMPOSER] = GameObject.Find(DECOMPOSER_ROOT_OBJECT_PATH);
		}

		// Animations are gathered before the roots are hidden below, because
		// GetComponentsInChildren without its includeInactive argument skips inactive objects.
		m_ParalyzerAnimations = m_RootObjects[(int)eDominator.PARALYZER].GetComponentsInChildren<Animation>();
		m_EliminatorAnimations = m_RootObjects[(int)eDominator.ELIMINATOR].GetComponentsInChildren<Animation>();
		m_DecomposerAnimations = m_RootObjects[(int)eDominator.DECOMPOSER].GetComponentsInChildren<Animation>();

		// 制御対象格納用変数の確保
		m_GameObjects = new UnityEngine.GameObject[(int)eGameObject.MAX];

		// Fills slots 0 to 7, looking up each path relative to the Eliminator root.
		for ( int i = (int)eGameObject.ELIMINATOR_LIGHT_1 ; i <= (int)eGameObject.ELIMINATOR_RADIAL_4 ;i++)
		{
			m_GameObjects[i] = m_RootObjects[(int)eDominator.ELIMINATOR].transform.FindChild(GameObjectPath[i]).gameObject;
		}
		// Runs from DECOMPOSER_LIGHT_1 (8) to MAX-1 (13), filling the remaining six slots from the
		// Decomposer root.
		for ( int i = (int)eGameObject.DECOMPOSER_LIGHT_1 ; i <= (int)eGameObject.MAX-1 ;i++)
		{
			m_GameObjects[i] = m_RootObjects[(int)eDominator.DECOMPOSER].transform.FindChild(GameObjectPath[i]).gameObject;
		}

		// 委縮アニメーション用ＵＩを非表示にする
		m_RootObjects[(int)eDominator.PARALYZER].SetActive(false);
		m_RootObjects[(int)eDominator.ELIMINATOR].SetActive(false);
		m_RootObjects[(int)eDominator.DECOMPOSER].SetActive(false);
	}

	/// <summary>
	/// 委縮アニメーション
	/// </summary>
	/// <param name="i_Dominator">再生させるアニメーションを指定します。</param>
	/// <param name="i_Battery">ゲート数</param>
	public void PlayAnimation(eDominator i_Dominator, int i_Battery)
	{
		// A value outside the three guns, such as MAX, changes nothing.
		if ( i_Dominator == eDominator.PARALYZER) {
			// 選択されていない銃のアニメーションは表示させない
			m_RootObjects[(int)eDominator.PARALYZER].SetActive(true);
		} else if (i_Dominator == eDominator.ELIMINATOR) {
			// Integer division picks the one pair to show: with i_Battery 7 and a divisor of 3,
			// index is 2, so only LIGHT_3 and RADIAL_3 stay active; an index of 4 or more leaves
			// all four pairs hidden.
			var	index = i_Battery/UIBattlePlayer.CONSUME_ELIMINATOR;
			for(int i = 0 ; i < 4 ; i++)
			{
				var flag = i == index;
				m_GameObjects[(int)eGameObject.ELIMINATOR_LIGHT_1		+ i].gameObject.SetActive(flag);
				m_GameObjects[(int)eGameObject.ELIMINATOR_RADIAL_1		+ i].gameObject.SetActive(flag);
			}
			// 選択されていない銃のアニメーションは表示させない
			m_RootObjects[(int)eDominator.ELIMINATOR].SetActive(true);
		} else if (i_Dominator == eDominator.DECOMPOSER) {
			// Uses the same selection over three pairs, so an index of 3 or more hides every
			// Decomposer light and gauge.
			var index = i_Battery/UIBattlePlayer.CONSUME_DECOMPOSER;
			for(int i = 0 ; i < 3 ; i++)
			{
				var flag = i == index;
				m_GameObjects[(int)eGameObject.DECOMPOSER_LIGHT_1		+ i].gameObject.SetActive(flag);
				m_GameObjects[(int)eGameObject.DECOMPOSER_RADIAL_1		+ i].gameObject.SetActive(flag);
			}
			// 選択されていない銃のアニメーションは表示させない
			m_RootObjects[(int)eDominator.DECOMPOSER].SetActive(true);
		}
	}

	/// <summary>
	/// フレーム毎の更新処理
	/// </summary>
	public void Update()
	{
		//----

		// アニメーションが終了した場合はUIルートを非表示にする
		if( m_RootObjects[0].activeSelf )
		{
			// A root with no collected Animation components counts as finished and is hidden by
			// the first Update that sees it active.
			var isNoPlaying = true;
			foreach ( var pAnimation in m_ParalyzerAnimations )
			{
				if ( pAnimation.isPlaying )
				{
					isNoPlaying = false;
					break;
				}
			}
			if ( isNoPlaying )
			{
				m_RootObjects[0].SetActive(false);
			}
		}
		
		//----
		
		// アニメーションが終了した場合はUIルートを非表示にする
		if( m_RootObjects[1].activeSelf )
		{
			// Slot 1 is the Eliminator root, checked against its own animations in the same way.
			var isNoPlaying = true;
			foreach ( var pAnimation in m_EliminatorAnimations )
			{
				if ( pAnimation.isPlaying )
				{
					isNoPlaying = false;
					break;
				}
			}
			if ( isNoPlaying )
			{
				m_RootObjects[1].SetActive(false);
			}
		}

		//----
		
		// アニメーションが終了した場合はUIルートを非表示にする
		if( m_RootObjects[2].activeSelf )
		{
			var isNoPlaying = true;
			foreach ( var pAnimation in m_DecomposerAnimations )
			{
				if ( pAnimation.isPlaying )
				{
					isNoPlaying = false;
					break;
				}
			}
			if ( isNoPlaying )
			{
				m_RootObjects[2].SetActive(false);
			}
		}
	}
}
