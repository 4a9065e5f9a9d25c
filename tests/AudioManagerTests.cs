/*
 * Tests OBMEREX_AudioManager, through BCR_AudioManager, on an AudioController filled with
 * generated clips in three categories: BGM with a looping 10 s item, SFX with two 1 s items and
 * VOICE with two 3 s items. Manager builds this after World.Launch; the tests play by id and
 * advance time with EngineHost.Run and Step to check ducking, fades, polyphony, category volume,
 * cue markers, the low-pass filter and UI sounds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AudioManagerTests
	{
		private static AudioItem Item(string id, float seconds, AudioItem.LoopMode loop = AudioItem.LoopMode.DoNotLoop)
		{
			// Seconds times 1000 samples at 1000 Hz in one channel gives a clip of exactly that
			// length: 1 s is 1000 samples.
			return new AudioItem { Name = id, Loop = loop, subItems = new[] { new AudioSubItem { Clip = AudioClip.Create(id, (int)(seconds * 1000), 1, 1000, false) } } };
		}

		internal static void Controller(GameObject go)
		{
			go.AddComponent<AudioController>().AudioCategories = new[]
			{
				new AudioCategory { Name = "BGM", AudioItems = new[] { Item("bgm", 10f, AudioItem.LoopMode.LoopSubitem) } },
				new AudioCategory { Name = "SFX", AudioItems = new[] { Item("se", 1f), Item("se2", 1f) } },
				new AudioCategory { Name = "VOICE", AudioItems = new[] { Item("v1", 3f), Item("v2", 3f) } },
			};
		}

		internal static OBMEREX_AudioManager Manager()
		{
			World.Launch();
			GameObject go = new GameObject("Audio");
			Controller(go);
			return go.AddComponent<BCR_AudioManager>();
		}

		/// <summary>
		/// Ducking, fades and category volume all show in the primary source's volume.
		/// </summary>
		private static float Volume(OBMEREX_AudioObject ao) { return ao.GetAudioObject().primaryAudioSource.volume; }

		[Fact]
		public void AudioManagerPlaysMusicAndSoundsByIdDucksTheMusicAndFadesItOut()
		{
			Manager();
			OBMEREX_AudioObject bgm = OBMEREX_AudioManager.PlayMusic("bgm");
			OBMEREX_AudioManager.Play("se");
			Assert.True(OBMEREX_AudioManager.IsPlayingBGM());
			Assert.True(OBMEREX_AudioManager.IsPlaying("se"));

			// Ducking to 0.2 with the two 0.5 s times reaches 0.2 by 0.6 s; by 1.1 s the 1 s se
			// has ended, and DuckingMusicEnd restores 1 within 0.6 s.
			OBMEREX_AudioManager.DuckingMusic("BGM", 0.2f, 0.5f, 0.5f);
			EngineHost.Run(0.6f);
			Assert.Equal(0.2f, Volume(bgm), 2);
			EngineHost.Run(0.5f);
			Assert.False(OBMEREX_AudioManager.IsPlaying("se"));
			OBMEREX_AudioManager.DuckingMusicEnd("BGM");
			EngineHost.Run(0.6f);
			Assert.Equal(1f, Volume(bgm), 2);

			// A 1 s fade-out stands near half volume at 0.5 s and has stopped the music, with no
			// objects left playing, by 1.1 s.
			OBMEREX_AudioManager.StopMusic(1f);
			EngineHost.Run(0.5f);
			Assert.Equal(0.5f, Volume(bgm), 1);
			EngineHost.Run(0.6f);
			Assert.False(OBMEREX_AudioManager.IsPlayingBGM());
			Assert.Empty(OBMEREX_AudioManager.GetPlayingAudioObjects());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void PolyphonyStopsTheOldestSoundOfAFullCategoryAndCategoryVolumeScalesIt()
		{
			OBMEREX_AudioManager manager = Manager();
			// Writes the private m_polyphony field to allow one VOICE sound at a time, so playing
			// v2 stops v1.
			Inspector.Set(manager, "m_polyphony", new Dictionary<string, int> { { "VOICE", 1 } });
			OBMEREX_AudioManager.Play("v1");
			EngineHost.Run(0.1f);
			OBMEREX_AudioObject second = OBMEREX_AudioManager.Play("v2");
			EngineHost.Step(0.1f);
			Assert.False(OBMEREX_AudioManager.IsPlaying("v1"));
			Assert.Equal(new[] { second }, OBMEREX_AudioManager.GetPlayingAudioObjectsCategory("VOICE"));

			OBMEREX_AudioManager.SetCategoryVolume("VOICE", 0.5f);
			EngineHost.Step(0.1f);
			Assert.Equal(0.5f, OBMEREX_AudioManager.GetCategoryVolume("VOICE"));
			Assert.Equal(0.5f, Volume(second), 3);

			// DisableAudio makes Play return null; an unknown id also gives null.
			manager.DisableAudio = true;
			Assert.Null(OBMEREX_AudioManager.Play("se"));
			manager.DisableAudio = false;
			Assert.Null(OBMEREX_AudioManager.Play("nothing"));
		}

		[Fact]
		public void CueMarkersFireAsPlaybackPassesThemAndTheLowPassFilterClosesAndOpens()
		{
			OBMEREX_AudioManager manager = Manager();
			OBMEREX_QueMarkerAsset markers = ScriptableObject.CreateInstance<OBMEREX_QueMarkerAsset>();
			// A marker from 1 s to 2 s on bgm: nothing fires by 0.9 s, and both start and finish
			// have fired, in that order, by 2.1 s.
			markers.queMarkers = new[] { new OBMEREX_QueMarker { audioId = "bgm", markers = new[] { new OBMEREX_QueMarker.Marker { name = "drop", startTime = 1f, finishTime = 2f } } } };
			Inspector.Set(manager, "m_markerAsset", markers);
			OBMEREX_AudioObject bgm = OBMEREX_AudioManager.PlayMusic("bgm");
			List<string> fired = new List<string>();
			bgm.OnStartMarker = (ao, m) => fired.Add("start " + m.name);
			bgm.OnFinishMarker = (ao, m) => fired.Add("finish " + m.name);
			EngineHost.Run(0.9f);
			Assert.Empty(fired);
			EngineHost.Run(1.2f);
			Assert.Equal(new[] { "start drop", "finish drop" }, fired);

			OBMEREX_AudioManager.LowPassFilter(1000f, 1f, 1f, 1f);
			AudioLowPassFilter filter = bgm.GetAudioObject().GetComponent<AudioLowPassFilter>();
			EngineHost.Run(0.5f);
			// Halfway the cutoff is between 10000 and 12500 Hz, on its way down to 1000, which it
			// reaches by 1.1 s; after LowPassFilterEnd it is back at 22000 and disabled.
			Assert.InRange(filter.cutoffFrequency, 10000f, 12500f);
			EngineHost.Run(0.6f);
			Assert.Equal(1000f, filter.cutoffFrequency);
			OBMEREX_AudioManager.LowPassFilterEnd();
			EngineHost.Run(1.1f);
			Assert.Equal(22000f, filter.cutoffFrequency);
			Assert.False(filter.enabled);
		}

		[Fact]
		public void UiPlaySoundPlaysOnItsTriggerOnly()
		{
			Manager();
			OBMEREX_UIPlaySound sound = new GameObject("Button").AddComponent<OBMEREX_UIPlaySound>();
			sound.audioId = "se";
			UICamera.Notify(sound.gameObject, "OnClick", null);
			Assert.True(OBMEREX_AudioManager.IsPlaying("se"));

			sound.audioId = "se2";
			// With OnRelease, neither the press nor a click plays the sound; only the release,
			// OnPress false, does.
			sound.trigger = OBMEREX_UIPlaySound.Trigger.OnRelease;
			UICamera.Notify(sound.gameObject, "OnPress", true);
			UICamera.Notify(sound.gameObject, "OnClick", null);
			Assert.False(OBMEREX_AudioManager.IsPlaying("se2"));
			UICamera.Notify(sound.gameObject, "OnPress", false);
			Assert.True(OBMEREX_AudioManager.IsPlaying("se2"));
		}
	}
}
