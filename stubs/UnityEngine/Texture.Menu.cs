// Stand-in for UnityEngine.Texture (Unity engine, not rebuilt): the sampling settings that the menus set on loaded textures, kept as set; nothing is sampled here.
namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public partial class Texture
	{
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}
}
