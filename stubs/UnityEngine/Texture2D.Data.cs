// Stand-in for UnityEngine.Texture2D (Unity engine, not rebuilt): a texture made by code keeps its size and pixels; no GPU here, so Apply uploads nothing.
namespace UnityEngine
{
	public partial class Texture2D
	{
		int m_width;
		int m_height;
		Color[] m_pixels;

		// for the stand-in's own use (objects built by reflection)
		internal Texture2D() { }

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (m_pixels == null || x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			m_pixels[y * m_width + x] = color;
		}

		public void Apply() { }
	}
}
