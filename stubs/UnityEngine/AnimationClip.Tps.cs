// Stand-in for UnityEngine.AnimationClip (Unity engine, not rebuilt): a clip's length and wrap mode; clips are made in the Unity editor,
// so a clip here has no curves and no length unless a prefab gives one.
namespace UnityEngine
{
	public partial class AnimationClip
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
	}
}
