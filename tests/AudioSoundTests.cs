/*
 * Tests the resident SoundManager with the title's sounds: music volume and fades, switching
 * tracks, ducking by a jingle, the hand-off from an intro to its loop, and mute. Sound waits one
 * second after World.Resident so the title's music has faded in; Bgm picks a channel's AudioSource
 * by the channel's number plus one, skipping the NGUI source.
 */
using Evac_SoundDefine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AudioSoundTests
	{
		/// <summary>The resident sound manager with the title sounds that the portal title loads, once the title's music has faded in.</summary>
		private static SoundManager Sound()
		{
			SoundManager sound = World.Resident().GetComponent<SoundManager>();
			EngineHost.Run(1f);
			return sound;
		}

		// The players in the order SoundManager makes them: NGUI, BGM channels, SE channels, VOICE channels.
		private static AudioSource Bgm(SoundManager sound, CHANNEL ch) { return sound.GetComponents<AudioSource>()[1 + (int)ch]; }

		[Fact]
		public void SoundManagerPlaysTheTitleSoundsFromResourcesAndFadesTheMusicOut()
		{
			SoundManager sound = Sound(); // the title plays its music
			sound.PlaySE(Se.fileName[0]);
			EngineHost.Step(0.1f);
			Assert.True(sound.IsPlayingBGM());
			Assert.True(sound.IsPlayingSE(CHANNEL.BGM_MAIN));
			Assert.Equal(0.8f, sound.GetBGMVolume());

			EngineHost.Run(0.5f);
			Assert.False(sound.IsPlayingSE(CHANNEL.BGM_MAIN));
			EngineHost.Run(2f);
			Assert.True(sound.IsPlayingBGM());

			// StopBGM fades the music: at 0.1 s the volume is between 0.2 and 0.6, and by 0.3 s it
			// has stopped.
			sound.StopBGM();
			EngineHost.Run(0.1f);
			Assert.InRange(sound.GetBGMVolume(), 0.2f, 0.6f);
			EngineHost.Run(0.2f);
			Assert.False(sound.IsPlayingBGM());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void MusicSwitchesAfterAFadeAJingleDucksItAndAnIntroHandsOnToItsLoop()
		{
			SoundManager sound = Sound();
			AudioClip next = AudioClip.Create("next", 44100, 1, 44100, false);
			sound.loader.SetAudioClip(next, "next", SOUND_TYPE.BGM, CHANNEL.BGM_MAIN, true);
			sound.PlayBGM(Evac_SoundDefine.Bgm.fileName[0]);
			EngineHost.Step(0.1f);
			// Switching waits for a fade: at 0.3 s the old clip still plays at 0.3 to 0.5, and by
			// 0.7 s next plays at the full 0.8.
			sound.PlayBGM("next");
			EngineHost.Run(0.3f);
			Assert.NotSame(next, Bgm(sound, CHANNEL.BGM_MAIN).clip);
			Assert.InRange(sound.GetBGMVolume(), 0.3f, 0.5f);
			EngineHost.Run(0.4f);
			Assert.Same(next, Bgm(sound, CHANNEL.BGM_MAIN).clip);
			Assert.Equal(0.8f, sound.GetBGMVolume());

			// Ducking BGM_MAIN to 0.1 during this SE gives 0.8 × 0.1 = 0.08, and 0.8 again 0.5 s
			// later.
			sound.loader.FindSoundDataFromName(Se.fileName[3], SOUND_TYPE.SE).SetDucking(true, 0.1f, CHANNEL.BGM_MAIN);
			ScenarioSound.GetInstance().PlayClose();
			EngineHost.Step(0.1f);
			Assert.Equal(0.08f, sound.GetBGMVolume(), 3);
			EngineHost.Run(0.5f);
			Assert.Equal(0.8f, sound.GetBGMVolume(), 3);

			// The intro is 1 s (44100 samples at 44100 Hz); the loop channel stays at time 0 until
			// it ends, then is about 0.5 s in and looping at 1.5 s.
			sound.loader.SetAudioClip(AudioClip.Create("intro", 44100, 1, 44100, false), "intro", SOUND_TYPE.BGM, CHANNEL.BGM_MAIN);
			sound.loader.SetAudioClip(next, "loop", SOUND_TYPE.BGM, CHANNEL.BGM_MAIN, true);
			sound.loader.SetCombineIntroLoopBGM("intro", "loop");
			sound.StopBGM();
			EngineHost.Run(0.3f);
			sound.PlayBGM("intro");
			AudioSource loop = Bgm(sound, CHANNEL.BGM_INTRO_LOOP);
			EngineHost.Run(0.5f);
			Assert.Equal(0f, loop.time);
			EngineHost.Run(1f);
			Assert.InRange(loop.time, 0.4f, 0.6f);
			Assert.True(loop.loop);
		}

		[Fact]
		public void MuteFollowsTheOptionDataAndToggles()
		{
			SoundManager sound = Sound();
			// Muting BGM zeroes the saved bgmVolume; toggling then returns false and restores 0.8.
			Assert.True(sound.SetMute(true, SOUND_TYPE.BGM));
			Assert.Equal(0f, Singleton<GlobalDataManager>.Instance.optionData.bgmVolume);
			Assert.True(Bgm(sound, CHANNEL.BGM_INTRO_LOOP).mute);
			Assert.False(sound.IsMute(SOUND_TYPE.SE));
			Assert.False(sound.ToggleMute(SOUND_TYPE.BGM));
			Assert.Equal(0.8f, Singleton<GlobalDataManager>.Instance.optionData.bgmVolume);
		}
	}
}
