// Stand-in for UnityEngine.Material (Unity engine, not rebuilt): the main texture (the "_MainTex" property), kept as set.
namespace UnityEngine
{
	public partial class Material
	{
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}
	}
}
