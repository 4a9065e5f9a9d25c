// Stand-in for UnityEngine.Material (Unity engine, not rebuilt): the main color (the "_Color" property) and the render queue that the mission's UI sets, kept as set.
namespace UnityEngine
{
	public partial class Material
	{
		public Color color
		{
			get { object v; return m_Properties.TryGetValue("_Color", out v) && v is Color ? (Color)v : Color.white; }
			set { m_Properties["_Color"] = value; }
		}

		// The queue of the shader's "Geometry" tag, until the code sets another.
		public int renderQueue { get; set; } = 2000;
	}
}
