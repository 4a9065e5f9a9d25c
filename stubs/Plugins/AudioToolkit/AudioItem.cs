// Stand-in for Audio Toolkit's AudioItem and AudioSubItem (ClockStone's Audio Toolkit asset, not served): an audio ID with its loop mode,
// volume and clips, as the controller's categories hold them (filled in the editor, or at run time with AudioController.AddToCategory).
using System;
using UnityEngine;

[Serializable]
public partial class AudioItem
{
	public enum LoopMode
	{
		DoNotLoop,
		LoopSubitem,
		LoopSequence,
		PlaySequenceAndLoopLast,
		IntroLoopOutroSequence,
	}

	public string Name;
	public LoopMode Loop = LoopMode.DoNotLoop;
	public float Volume = 1f;
	public AudioSubItem[] subItems;

	/// <summary>The category that holds this item (set when the controller looks the item up or adds it).</summary>
	[NonSerialized]
	public AudioCategory category;
}

[Serializable]
public partial class AudioSubItem
{
	public AudioClip Clip;
	public float Volume = 1f;
}
