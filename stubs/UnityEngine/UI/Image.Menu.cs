// Stand-in for Unity's UI Image (uGUI, part of the Unity engine, not rebuilt): its sprite, the size that the sprite gives it (at the canvas'
// default 100 reference pixels per unit), and its texture; nothing is drawn.
namespace UnityEngine.UI
{
	public partial class Image
	{
		public Sprite sprite { get; set; }

		/// <summary>
		/// Null without a sprite here; Unity gives a white texture instead.
		/// </summary>
		public Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }

		public float preferredWidth { get { return sprite != null ? sprite.rect.width * 100f / sprite.pixelsPerUnit : 0f; } }

		public float preferredHeight { get { return sprite != null ? sprite.rect.height * 100f / sprite.pixelsPerUnit : 0f; } }

		public void SetNativeSize()
		{
			RectTransform rectTransform = GetComponent<RectTransform>();
			if (rectTransform != null) rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
		}
	}
}
