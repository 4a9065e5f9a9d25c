// Stand-in for NGUI's UISprite (Tasharen's NGUI asset, not served): the atlas that the sprite is taken from, kept as set.
using UnityEngine;

public partial class UISprite
{
	[SerializeField] private UIAtlas mAtlas;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
}
