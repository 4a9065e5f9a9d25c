/*
 * Shows a loading screen with a progress bar, built from a prefab loaded from Resources the first
 * time GetInstance is called. All static entry points go through GetInstance, so calling
 * SetProgress, SetActive or IsActive first also creates the screen. Init finds each part by its
 * full hierarchy path, caches it and sets the start state: bar at 0, only the LOADING sprite and
 * the right-aligned "0 %" label visible. After that, SetProgressValue only updates the bar and the
 * percentage text.
 */
using UnityEngine;

/// <summary>
/// ローディング画面を表示する為のクラス
/// </summary>
/// <remarks>
/// シングルトンにしてはいるが、シーン間に残す事は考えていない. <br />
/// 「GetInstance」が呼ばれた時点でインスタンスが無ければ生成する.
/// </remarks>
public class PSY_UILoading : MonoBehaviour {

	/// <summary>
	/// 生成物のルートObject
	/// </summary>
	private GameObject root;

	/// <summary>
	/// 進捗を示すスライダーバー.
	/// </summary>
	private UISlider				slider;

	/// <summary>
	/// 進捗を表す「LOADING」スプライト.
	/// </summary>
	private UISprite				spriteLoading;
	/// <summary>
	/// 進捗を表す「FILES」スプライト.
	/// </summary>
	private UISprite				spriteFiles;
	/// <summary>
	/// 進捗を表す「/」スプライト.
	/// </summary>
	private UISprite				spriteSlash;

	/// <summary>
	/// 進捗を表す数値、右詰め版.
	/// </summary>
	private UILabel					labelCountR;
	/// <summary>
	/// 進捗を表す数値、左詰め版.
	/// </summary>
	private UILabel					labelCountL;
	/// <summary>
	/// 現在の作業のファイル名を示す文字列.
	/// </summary>
	private UILabel					labelFileName;

	/// <summary>
	/// シングルトンインスタンス
	/// </summary>
	private static PSY_UILoading s_instance = null;

	/// <summary>
	/// 生成するのローディング画面のUIが生成するObjectのPath.
	/// </summary>
	private static readonly string	PATH_UI_ROOT		   = "UILoading(Clone)/Camera";
	private static readonly string	PATH_UI_PARTS_ROOT	   = PATH_UI_ROOT + "/Start_FirstLording_Export/Loading";
	private static readonly string	PATH_UI_SPRITE_ROOT	   = PATH_UI_PARTS_ROOT + "/SpriteGroup";
	private static readonly string	PATH_UI_FONT_ROOT	   = PATH_UI_PARTS_ROOT + "/FontGroup/Loading";

	/// <summary>
	/// インスタンス取得関数.
	/// </summary>
	/// <returns></returns>
	public static PSY_UILoading GetInstance()
	{
		if (s_instance == null) {
			Object obj = Resources.Load ("PSY/Prefabs/UILoading");
			// Unity names the clone "UILoading(Clone)", which is the name PATH_UI_ROOT starts
			// with. GameObject.Find only returns active objects, so the prefab's parts must be
			// active when Init runs.
			s_instance = (Instantiate (obj) as GameObject).GetComponent<PSY_UILoading> ();
			s_instance.Init ();
		}

		return s_instance;
	}

	/// <summary>
	/// ローディングバーを最新の描画.
	/// </summary>
	/// <param name="value">Value.</param>
	public static void SetProgress(float value)
	{
		GetInstance ().SetProgressValue (value);
	}

	/// <summary>
	/// アクティブ化処理.
	/// </summary>
	/// <param name="active">active（表示するならtrue、隠すならfalse）.</param>
	public static void SetActive(bool active)
	{
		// Toggles the Camera object found under the clone, not the clone itself. IsActive reads
		// activeSelf of that same object.
		GetInstance ().root.SetActive (active);
	}

	/// <summary>
	/// ローディング画面の稼働状況.
	/// </summary>
	/// <returns>アクティブならtrue、非アクティブならfalse.</returns>
	public static bool IsActive()
	{
		return GetInstance ().root.activeSelf;
	}

	/// <summary>
	/// 生成直後の初期化.
	/// </summary>
	private void Init()
	{
		// GameObjectの参照を取得.
		this.root = GameObject.Find (PATH_UI_ROOT);

		this.slider = GameObject.Find (PATH_UI_SPRITE_ROOT + "/ProgressBar").GetComponent<UISlider>();

		// GameObject.Find matches names exactly, so the trailing space in "LOADING " is part of
		// the object name being looked up.
		this.spriteLoading = GameObject.Find (PATH_UI_FONT_ROOT + "/LOADING " ).GetComponent<UISprite>();
		this.spriteFiles = GameObject.Find (PATH_UI_FONT_ROOT + "/Files" ).GetComponent<UISprite>();
		this.spriteSlash = GameObject.Find (PATH_UI_FONT_ROOT + "/Slash" ).GetComponent<UISprite>();

		this.labelCountR = GameObject.Find (PATH_UI_FONT_ROOT + "/FileCount_R" ).GetComponent<UILabel>();
		this.labelCountL = GameObject.Find (PATH_UI_FONT_ROOT + "/FileCount_L" ).GetComponent<UILabel>();
		this.labelFileName = GameObject.Find (PATH_UI_FONT_ROOT + "/FileNameLabel" ).GetComponent<UILabel>();

		this.slider.value = 0f;
		this.spriteLoading.enabled = true;
		this.spriteFiles.enabled = false;
		this.spriteSlash.enabled = false;

		this.labelCountR.enabled = true;
		this.labelCountR.alignment = NGUIText.Alignment.Right;
		this.labelCountR.text = "0 %";

		this.labelCountL.enabled = false;
		this.labelFileName.enabled = false;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// プログレスバーの更新.
	/// </summary>
	/// <param name="value">Value.</param>
	private void SetProgressValue(float value)
	{
		// 0.0 - 1.0 の範囲に納める
		if (value < 0f) {
			// Clamps the value so the bar never leaves 0 to 1; for example, 1.5 is shown as full
			// and reads "100 %".
			value = 0f;
		} else if (value > 1f) {
			value = 1f;
		}
		this.slider.value = value;

		// バーの数値を文字列で表現
		this.labelCountR.text = string.Format( "{0,3}", Mathf.FloorToInt(value * 100f)) + " %";
	}

}
