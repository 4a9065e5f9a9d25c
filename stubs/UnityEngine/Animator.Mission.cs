// Stand-in for UnityEngine.Animator (Unity engine, not rebuilt): keeps the bool parameters and the state that the code plays; no animation runs here, so a state is done at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator
	{
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private string m_StateName = string.Empty;

		public void SetBool(string name, bool value) { m_Bools[name] = value; }

		public void Play(string stateName) { m_StateName = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_StateName, 1f);
		}
	}
}
