// Stand-in for UnityEngine.Texture2D (Unity engine, not rebuilt): Unity's built-in small white texture (4x4), which the menus show when an image fails to load.
namespace UnityEngine
{
	public partial class Texture2D
	{
		private static Texture2D s_WhiteTexture;

		public static Texture2D whiteTexture
		{
			get
			{
				if (s_WhiteTexture == null)
				{
					s_WhiteTexture = new Texture2D(4, 4);
					for (int y = 0; y < 4; y++)
						for (int x = 0; x < 4; x++)
							s_WhiteTexture.SetPixel(x, y, Color.white);
					s_WhiteTexture.Apply();
				}
				return s_WhiteTexture;
			}
		}
	}
}
