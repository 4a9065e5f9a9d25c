// Stand-in for NGUI's UIAtlas (Tasharen's NGUI asset, not served): the atlas material and its texture, kept as set.
using UnityEngine;

public partial class UIAtlas
{
	[SerializeField] private Material material;

	public Material spriteMaterial { get { return material; } set { material = value; } }

	public Texture texture { get { return material != null ? material.mainTexture : null; } }
}
