// Stand-in for UnityEngine.AnimationClip (Unity engine, not rebuilt): a clip's length and wrap mode; clips are made in the Unity editor,
// so a clip here has no curves and no length unless a prefab gives one.
namespace UnityEngine
{
	public partial class AnimationClip
	{
		[SerializeField] private float m_Length;   // as Unity serializes it, so that an asset can give it
		/// <summary>
		/// Unity's length is read-only; this stub also lets code set it.
		/// </summary>
		public float length { get { return m_Length; } set { m_Length = value; } }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
	}
}
