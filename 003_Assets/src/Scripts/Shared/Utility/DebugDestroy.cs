/*
 * Destroys its own GameObject immediately when it wakes.
 */
using UnityEngine;

public class DebugDestroy : MonoBehaviour
{
	private void Awake() {
		DestroyImmediate( this.gameObject );
	}
}
