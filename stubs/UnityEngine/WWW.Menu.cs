// Stand-in for Unity's WWW (Unity engine, not rebuilt): the downloaded image as a texture. No image decoder here: the texture has the size
// that a PNG's header gives (a blank placeholder of 2x2 for anything else), and blank pixels.
namespace UnityEngine
{
	public partial class WWW
	{
		public Texture2D texture
		{
			get
			{
				byte[] data = m_Bytes;
				bool png = data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47;
				if (!png) return new Texture2D(2, 2);
				int width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				int height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return new Texture2D(width, height);
			}
		}
	}
}
