// Stand-in for NGUI's UIDragDropItem (Tasharen's NGUI asset, not served): an item that the finger drags; NGUI's press, drag start, drag
// and release on it (UICamera.Notify) become OnDragDropMove, where the item follows the finger, and OnDragDropRelease.
using UnityEngine;

public partial class UIDragDropItem : MonoBehaviour
{
	private bool mPressed;
	private bool mDragging;

	protected virtual void OnPress(bool isPressed) { mPressed = isPressed; }

	protected virtual void OnDragStart() { mDragging = enabled && mPressed; }

	protected virtual void OnDrag(Vector2 delta)
	{
		if (mDragging) OnDragDropMove(delta);
	}

	/// <summary>The finger lifts; nothing is hovered here, so the item is dropped on no surface.</summary>
	protected virtual void OnDragEnd()
	{
		if (mDragging) OnDragDropRelease(null);
	}

	protected virtual void OnDragDropMove(Vector2 delta) { transform.localPosition += (Vector3)delta; }

	protected virtual void OnDragDropRelease(GameObject surface) { mDragging = false; }
}
