using UnityEngine;

/// <summary>
/// 弾やミサイルの軌跡の基底クラス.
/// 親の移動に合わせて軌跡を描き、Endの後は残った軌跡が消えると非アクティブになる.
/// </summary>
public abstract class BCR_TPS_Trail : MonoBehaviour
{
	/// <summary>
	/// 軌跡の発生を始める.
	/// </summary>
	public abstract void Begin();

	/// <summary>
	/// 軌跡の発生を止める.
	/// </summary>
	public abstract void End();
}
