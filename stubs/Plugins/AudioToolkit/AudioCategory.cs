// Stand-in for Audio Toolkit's AudioCategory (ClockStone's Audio Toolkit asset, not served): a named group of audio items with its own volume.
using System;

[Serializable]
public partial class AudioCategory
{
	public string Name;
	public float Volume = 1f;
	public AudioItem[] AudioItems;
}
