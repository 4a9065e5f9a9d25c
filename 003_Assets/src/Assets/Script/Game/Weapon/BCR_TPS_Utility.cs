using UnityEngine;

/// <summary>
/// TPSの汎用処理.
/// </summary>
public static class BCR_TPS_Utility
{
	/// <summary>
	/// コンポーネントを取得する. 無ければ追加する.
	/// </summary>
	public static T GetOrAddComponent<T>( GameObject a_gameObject ) where T : Component
	{
		// An existing component is returned as is, so repeated calls never add a second one.
		T component = a_gameObject.GetComponent<T>();
		if ( component == null )
		{
			component = a_gameObject.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// 3次ベジェ曲線上の点を求める.
	/// </summary>
	/// <param name="a_p0">始点</param>
	/// <param name="a_p1">始点側の制御点</param>
	/// <param name="a_p2">終点側の制御点</param>
	/// <param name="a_p3">終点</param>
	/// <param name="a_t">0～1</param>
	public static Vector3 CalcBezier( Vector3 a_p0, Vector3 a_p1, Vector3 a_p2, Vector3 a_p3, float a_t )
	{
		// This is the Bernstein form with u = 1 - t. At t = 0 it gives p0 and at t = 1 it gives
		// p3. At t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8.
		float u = 1.0f - a_t;
		return a_p0 * (u * u * u) + a_p1 * (3.0f * u * u * a_t) + a_p2 * (3.0f * u * a_t * a_t) + a_p3 * (a_t * a_t * a_t);
	}
}
