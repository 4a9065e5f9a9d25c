/*
 * Holds the fixed sound tables: resource paths for music and effects, read by casting a TYPE value
 * to int, plus fade, switch and ducking-volume constants.
 */
using System.Collections.ObjectModel;

namespace Evac_SoundDefine
{
	public static class Bgm
	{
		/// <summary>
		/// The order must match TYPE, since entry i is the path for (int)TYPE i, so DEFAULT reads
		/// index 0 and CREDIT index 6; reordering either list shifts every lookup.
		/// </summary>
		public static readonly ReadOnlyCollection<string>
		fileName = new ReadOnlyCollection<string>(new[]
		{
			"Common/Sounds/BGM/bgm001_2",
			"Common/Sounds/BGM/bgm_gc_001_1",
			"Common/Sounds/BGM/bgm_gc_002_1_co",
			"Common/Sounds/BGM/bgm_gc_003_1_re",
			"bgm002_2_intro",
			"bgm002_2_no_intro",
			"dubstepSample",
		} );
		public static readonly ReadOnlyCollection<string>
		dirName = new ReadOnlyCollection<string>(new[]
		{
			string.Empty,
			"bgm",
			string.Empty,
			string.Empty,
			string.Empty
		} );

		public enum TYPE
		{
			DEFAULT,
			PHOTO,
			PHOTO_GET_COMMON,
			PHOTO_GET_RARE,
			MISSION,
			MISSION_LOOP,
			CREDIT,
			//////////////////////////////
			MAX,
		}

		public static float stopFadeTime  = 0.2f;
		public static float switchTime    = 0.6f;

		public static float duckingVolumeDefault =  0.01f;
	}

	public static class Se
	{
		/// <summary>
		/// Entry i is the path for Se.TYPE value i, and MAX equals this list's count of six.
		/// </summary>
		public static readonly ReadOnlyCollection<string>
		fileName = new ReadOnlyCollection<string>(new[]
		{
			"Common/Sounds/SE/se001_1",
			"Common/Sounds/SE/se001_2",
			"Common/Sounds/SE/se001_3",
			"Common/Sounds/SE/se002_1",
			"Common/Sounds/SE/se002_3",
			"Common/Sounds/SE/se003_3",
                });

		public enum TYPE
		{
			OK,
			ITEM_BUY,
			ITEM_USE,
			POPUP_CLOSE,
			POPUP_WARNING,
			POPUP_OPEN,
			//////////////////////////////
			MAX,
		}
	}
}
