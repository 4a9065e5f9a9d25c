// Stand-in for NGUI's UILabel (Tasharen's NGUI asset, not served): the text effect (shadow, outline) and its distance, kept as set.
using UnityEngine;

public partial class UILabel
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	[SerializeField] private Effect mEffectStyle = Effect.None;
	[SerializeField] private Vector2 mEffectDistance = Vector2.one;

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
}
