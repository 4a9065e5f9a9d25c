using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_BulletMarkManager")]
public class BCR_TPS_BulletMarkManager : MonoBehaviour
{

	#region Script common parameters

	// Attribute parameters

	#endregion



	#region Script specific parameters

	// Preset parameters

	// Public parameters
	[System.Serializable]
	public class BulletMarkTable
	{
		public BCR_TPS_ColliderMaterial.Attribute attribute;	// 属性
		public BCR_TPS_BulletMark mark;		// マーク
		public string hitCueId;
	}

	public BulletMarkTable[] m_bulletMarkAssetTable;	// 弾痕アセットテーブル
	public int m_bulletMarkPoolSize;                    // 弾痕プールサイズ

	// Protected parameters

	// Private parameters
	BCR_TPS_ObjectPool<BCR_TPS_BulletMark>[] m_bulletMarkPoolArray;	// 弾痕プールアレイ
	#endregion


	#region Script built-in function

	// Standard script built-in function
	void Awake()
	{

		// 生成処理

		// プールアレイの構築
		m_bulletMarkPoolArray = new BCR_TPS_ObjectPool<BCR_TPS_BulletMark>[m_bulletMarkAssetTable.Length];

		// アセットテーブルの数だけループ
		for (int i = 0; i < m_bulletMarkAssetTable.Length; i++)
		{
			// プールを生成
			BCR_TPS_ObjectPool<BCR_TPS_BulletMark> pool = new BCR_TPS_ObjectPool<BCR_TPS_BulletMark>();

			// プールを作成
			pool.Create(m_bulletMarkAssetTable[i].mark.gameObject, m_bulletMarkPoolSize);

			// 親を設定
            pool.SetParent(this.transform);

			// プールアレイに登録
            m_bulletMarkPoolArray[i] = pool;
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	#endregion


	#region Script public function

	/// <summary>
	/// Mark the bullet mark by hit info.
	/// </summary>
	/// <param name="a_hitInfo"></param>
	public void Mark(RaycastHit a_hitInfo)
	{
		// コリジョンマテリアルコンポーネント取得処理

		// コリジョンマテリアルコンポーネントを取得
		BCR_TPS_ColliderMaterial colliderMaterial = a_hitInfo.collider.GetComponent<BCR_TPS_ColliderMaterial>();

		// ヌルチェック
		if (colliderMaterial == null)
		{
			return;
		}

		// コリジョンマテリアルの属性を取得
		BCR_TPS_ColliderMaterial.Attribute attribute = colliderMaterial.GetAttribute();

		// アセットテーブルの数だけループ
		for (int i = 0; i < m_bulletMarkAssetTable.Length; i++)
		{
			// 属性が一致したら
			if (m_bulletMarkAssetTable[i].attribute == attribute)
			{
				// プールから弾痕を取得
				BCR_TPS_BulletMark bulletMark = m_bulletMarkPoolArray[i].PopComponent();

				// 弾痕を設定する
				bulletMark.Mark(a_hitInfo.point, a_hitInfo.normal, colliderMaterial.IsBulletMark());

				// ヒットキューを再生
				BCR_TPS_Audio.Instance.Play(m_bulletMarkAssetTable[i].hitCueId, a_hitInfo.point);
			}
		}
	}
	#endregion
}
