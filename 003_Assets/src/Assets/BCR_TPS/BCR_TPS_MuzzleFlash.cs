/*
 * Plays muzzle-flash effects from a pool of prebuilt instances: Awake fills the pool, each Play
 * takes one, places it at a locator and starts its animation, and Update hides any whose animation
 * has finished. Instances are either parented to the locator so they follow it, or left unparented
 * at its position. OnDisable detaches and hides them all.
 */
using UnityEngine;
using OBMEREX;

[AddComponentMenu("BCR/TPS/TPS_MuzzleFlash")]
public class BCR_TPS_MuzzleFlash : MonoBehaviour
{
	public GameObject[] m_muzzleFlashAssetArray;	// 火花アセットの配列
	public int m_poolNum;							// 事前に生成しておく数
	public bool m_TrackFlag;						// 追随フラグ

	public bool m_UseFixRotateFlag;	// 回転を固定するフラグ
	public Vector3 m_fixRotate;	// 回転固定される場合の回転角度

	private BCR_TPS_ObjectPool<Transform> m_pool;
	private Transform m_base;	// 基準transform（追随する場合）
	private bool m_init;

	// Use this for initialization
	void Awake() {
		m_pool = new BCR_TPS_ObjectPool<Transform>();
		// Each slot calls InstantiateMuzzleFlash, which picks a random asset, so the pool mixes
		// variants; all instances start inactive.
		m_pool.Create(InstantiateMuzzleFlash, null, m_poolNum, false);
		m_pool.SetParent(transform);

		m_init = true;
	}

	void Start() {}
	
	void Update()
	{
		for(int i=0; i<m_pool.Count; ++i)
		{
			GameObject go = m_pool.GetGameObject(i);
			if(go.animation.isPlaying)
				continue;

			// Detaching before deactivation means a flash that was following a locator goes back
			// to having no parent.
			go.transform.parent = null;
			go.SetActive(false);
		}
	}

	void OnDisable()
	{
		if(!m_init)
			return;

		//　リセット
		for(int i=0; i<m_pool.Count; ++i)
		{
			GameObject go = m_pool.GetGameObject(i);
			if(go == null)
				continue;

			go.transform.parent = null;
			go.SetActive(false);
		}
	}

	// 火花の生成デリゲート
	private Object InstantiateMuzzleFlash(Object a_original)
	{
		int i = Random.Range(0, m_muzzleFlashAssetArray.Length);
		return Instantiate(m_muzzleFlashAssetArray[i]);
	}

	// 発動
	public void Play()
	{
		Play(transform);
	}
	public void Play(Transform a_locator)
	{
		if(!gameObject.activeSelf)
		{
			// 親が非アクティブならば発動できない
			gameObject.SetActive(true);
		}
		
		// If every instance is still playing, Pop hands one back anyway, so an active flash is
		// restarted here.
		GameObject go = m_pool.Pop();
		m_base = a_locator;

		// 有効
		go.SetActive(true);
		
		if(m_TrackFlag && m_base != null)
		{
			// 追随設定であれば追随させる
			go.transform.parent = m_base;
			go.transform.localPosition = Vector3.zero;
		}
		else
		{
			// 最初に色々必要な情報を取らないといけないのでこの位置になっている
			go.transform.position = a_locator.position;
			go.transform.parent = null;
		}
		
		if(m_UseFixRotateFlag)
		{
			// 回転を固定する場合
			go.transform.localEulerAngles = m_fixRotate;
		}
		else
		{
			// 回転はロケータに依存
			go.transform.rotation = a_locator.rotation;
		}
		
		// 再生
		go.animation.Play();
		go.animation.Rewind();
	}
}
