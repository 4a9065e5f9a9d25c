using UnityEngine;

// コライダーの材質. 弾が当たったときの弾痕と音を決める.
[AddComponentMenu("BCR/TPS/TPS_ColliderMaterial")]
public class BCR_TPS_ColliderMaterial : MonoBehaviour
{
	// 属性(BCR_TPS_BulletMarkManager.BulletMarkTable.attribute).
	public enum Attribute
	{
		Concrete,	// コンクリート
		Metal,		// 金属
		Wood,		// 木
		Soil,		// 土
		Glass,		// ガラス
	}

	public Attribute	m_attribute;				// 属性
	public bool			m_isBulletMark = true;		// 弾痕を残すか

	public Attribute GetAttribute()
	{
		return m_attribute;
	}

	public bool IsBulletMark()
	{
		return m_isBulletMark;
	}
}
