// Stand-in for UnityEngine.Sprite (Unity engine, not rebuilt): a part of a texture with its pivot and pixels per unit, plain data; nothing is drawn.
namespace UnityEngine
{
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y), pixelsPerUnit = pixelsPerUnit };
		}
	}
}
