// Stand-in for Utage's SoundManager (Madnesslabo's Utage scenario engine asset, not served): the sound manager of the scene, keeping the
// mute state of each kind of sound. No sound device: nothing else to do.
using UnityEngine;

namespace Utage
{
	public partial class SoundManager : MonoBehaviour
	{
		public enum SoundType
		{
			Bgm,
			Ambience,
			Voice,
			Se,
		}

		private static SoundManager s_Instance;
		private readonly bool[] m_Mute = new bool[4];

		/// <summary>The scene's sound manager (null when the scene has none).</summary>
		public static SoundManager GetInstance()
		{
			if (s_Instance == null) s_Instance = FindObjectOfType<SoundManager>();
			return s_Instance;
		}

		public void SetMuteState(SoundType type, bool isMute)
		{
			m_Mute[(int)type] = isMute;
		}
	}
}
