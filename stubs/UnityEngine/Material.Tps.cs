// Stand-in for UnityEngine.Material (Unity engine, not rebuilt): the shader and the properties that the TPS battle sets, kept as set.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material
	{
		private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Shader shader { get; set; }

		public Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.m_Properties) m_Properties[p.Key] = p.Value;
		}

		/// <summary>
		/// True only for names already set on this material or copied from its source, not for the
		/// shader's own properties as in Unity.
		/// </summary>
		public bool HasProperty(string propertyName) { return m_Properties.ContainsKey(propertyName); }

		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }

		public float GetFloat(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }

		public void SetVector(string propertyName, Vector4 vector) { m_Properties[propertyName] = vector; }

		public Vector4 GetVector(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }

		public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }

		public Texture GetTexture(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) ? v as Texture : null; }
	}
}
