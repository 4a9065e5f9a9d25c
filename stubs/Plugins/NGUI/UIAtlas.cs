// Stand-in for NGUI's UIAtlas (Tasharen's NGUI asset, not served): a sprite atlas asset; no atlas art is loaded here.
using UnityEngine;

public partial class UIAtlas : MonoBehaviour
{
	/// <summary>No atlas art is loaded here: every sprite is a blank placeholder of the default size.</summary>
	public UISpriteData GetSprite(string name) { return new UISpriteData { name = name }; }
}

public partial class UISpriteData
{
	public string name;
	/// <summary>
	/// NGUI defaults these to 0.
	/// </summary>
	public int width = 100;
	public int height = 100;
}
