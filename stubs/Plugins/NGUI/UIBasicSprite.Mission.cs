// Stand-in for NGUI's UIBasicSprite (Tasharen's NGUI asset, not served): the sprite's draw type, kept as set.
using UnityEngine;

public partial class UIBasicSprite
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	[SerializeField] protected Type mType = Type.Simple;

	public Type type { get { return mType; } set { mType = value; } }
}
