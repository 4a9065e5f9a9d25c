// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine, not rebuilt): the state that an Animator plays and how far it is (1 = done).
namespace UnityEngine
{
	public partial struct AnimatorStateInfo
	{
		private readonly string m_Name;
		private readonly float m_NormalizedTime;

		public AnimatorStateInfo(string name, float normalizedTime)
		{
			m_Name = name ?? string.Empty;
			m_NormalizedTime = normalizedTime;
		}

		public float normalizedTime { get { return m_NormalizedTime; } }

		/// <summary>True for the state's name, alone or after its layer ("Base Layer.Name").</summary>
		public bool IsName(string name)
		{
			if (m_Name.Length == 0) return false;
			// Unity also matches a path under any other layer; this stub knows only "Base Layer".
			return name == m_Name || name == "Base Layer." + m_Name;
		}
	}
}
