/*
 * Reparents a transform so its local pose, rather than its world pose, carries over to the new
 * parent.
 */
using UnityEngine;

/// <summary>
/// Transformの拡張メソッド.
/// </summary>
public static class OBMEREX_TransformExtensions
{
	/// <summary>
	/// ローカルの位置・回転・スケールを保ったまま親を付け替える.
	/// </summary>
	public static void SetParentKeepLocalTransform( this Transform a_self, Transform a_parent )
	{
		Vector3		localPosition	= a_self.localPosition;
		Quaternion	localRotation	= a_self.localRotation;
		Vector3		localScale		= a_self.localScale;

		// Assigning parent keeps the world pose by rewriting the local values, so the saved ones
		// are restored afterwards.
		a_self.parent			= a_parent;
		a_self.localPosition	= localPosition;
		a_self.localRotation	= localRotation;
		a_self.localScale		= localScale;
	}
}
