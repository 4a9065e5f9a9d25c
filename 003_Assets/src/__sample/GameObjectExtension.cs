/*
 * Adds a GameObject extension that destroys the first component of type T on the object and does
 * nothing when there is none.
 */
using UnityEngine;

/// <summary>
/// GameObjectの拡張メソッド.
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// 指定のコンポーネントがあれば取り除く.
	/// </summary>
	public static void RemoveComponent<T>( this GameObject self ) where T : Component
	{
		T component = self.GetComponent<T>();
		if ( component != null )
		{
			// Unity destroys it at the end of the frame, not at once.
			Object.Destroy( component );
		}
	}
}
