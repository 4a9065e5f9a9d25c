// Part of the stand-in for UnityEngine.AssetBundle (Unity engine, not rebuilt): a bundle holds nothing here, so it has no main asset.
namespace UnityEngine
{
	public partial class AssetBundle
	{
		public Object mainAsset { get { return null; } }

		/// <summary>
		/// Unity gives every asset in the bundle; this stub always gives an empty array.
		/// </summary>
		public Object[] LoadAll() { return new Object[0]; }
	}
}
