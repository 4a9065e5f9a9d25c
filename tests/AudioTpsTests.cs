/*
 * Tests the game's TPS audio layer by stepping an engine host through play time. The tests cover a
 * voice ducking other categories, a trigger placing its sound, looping sounds paused and resumed,
 * a rolling text's sound, and a listener that follows a target. Most tests first call TpsAudio,
 * which builds the controller and the TPS audio component, ducking only for VOICE.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AudioTpsTests
	{
		/// <summary>
		/// The object stays inactive while components are added so the ducking list and volume are
		/// already set when activation runs the components' startup.
		/// </summary>
		private static void TpsAudio()
		{
			World.Launch();
			GameObject go = new GameObject("AudioController");
			go.SetActive(false);
			AudioManagerTests.Controller(go);
			BCR_TPS_Audio audio = go.AddComponent<BCR_TPS_Audio>();
			audio.m_duckingCategoryNameList = new[] { "VOICE" };
			audio.m_duckingVolume = 0.25f;
			go.SetActive(true);
		}

		[Fact]
		public void AVoiceDucksTheOtherCategoriesWhileItPlaysFromTheVolumeLastSetAndATriggerPlaysWhereItIs()
		{
			TpsAudio();
			AudioCategory bgm = AudioController.GetCategory("BGM");
			BCR_TPS_Audio.Instance.PlayBGM("bgm");
			GameObject trigger = new GameObject("Trigger");
			trigger.transform.position = new Vector3(1f, 2f, 3f);
			trigger.AddComponent<BCR_TPS_AudioTrigger>().m_audioId = "v1";
			trigger.SendMessage("OnPlayAudio");
			EngineHost.Step(0.1f);
			// While "v1" plays, BGM sits at the 0.25 ducking volume.
			Assert.Equal(0.25f, bgm.Volume);
			Assert.Equal(trigger.transform.position, AudioController.GetPlayingAudioObjects("v1", false)[0].transform.position);

			EngineHost.Run(3f);
			Assert.False(AudioController.IsPlaying("v1"));
			// After 3 seconds the voice has ended and BGM returns to 1, the volume it had before
			// ducking.
			Assert.Equal(1f, bgm.Volume);
			Assert.True(AudioController.IsPlaying("bgm"));

			// The battle menu's BGM off holds through the next voice's ducking.
			BCR_TPS_Audio.Instance.SetVolume("BGM", 0f);
			BCR_TPS_Audio.Instance.Play("v1");
			EngineHost.Run(3f);
			// Ducking ends at 0, not 1, because the restore uses the volume last set.
			Assert.Equal(0f, bgm.Volume);
		}

		[Fact]
		public void AfterTheGamesPauseItsLoopingSoundsGoOnFromWhereTheyPaused()
		{
			TpsAudio();
			BCR_TPS_Audio.Instance.PlayAmbient("bgm");
			EngineHost.Run(2f);
			BCR_TPS_Audio.Instance.PauseLoopSEAll();
			EngineHost.Run(1f);
			BCR_TPS_Audio.Instance.UnpauseLoopSEAll();
			AudioObject ambient = AudioController.GetPlayingAudioObjects("bgm", false)[0];
			Assert.True(ambient.IsPlaying());
			// The sound played 2 seconds before the pause, and the paused second adds nothing, so
			// the check is 2 to one decimal place.
			Assert.Equal(2f, ambient.audioTime, 1);
		}

		// A rolling text's state (its letters cannot be made here: Instantiate does not copy the engine's Animation.clip).
		private static void Rolling(BCR_TPS_UIRollText text, int state)
		{
			// SetValue needs the field's own enum type, so Enum.ToObject converts the int to it.
			// In these tests state 2 starts the sound and state 1 stops it.
			FieldInfo f = typeof(BCR_TPS_UIRollText).GetField("m_state", BindingFlags.Instance | BindingFlags.NonPublic);
			f.SetValue(text, Enum.ToObject(f.FieldType, state));
		}

		[Fact]
		public void RollingTextPlaysItsSoundWhileItRollsAndPausesWithTheGame()
		{
			TpsAudio();
			BCR_TPS_UIRollText text = new GameObject("Text").AddComponent<BCR_TPS_UIRollText>();
			text.enabled = false;
			BCR_TPS_UIRollTextAudio rollAudio = text.gameObject.AddComponent<BCR_TPS_UIRollTextAudio>();
			rollAudio.m_roolTextArray = new[] { text };
			rollAudio.m_audioId = "se";

			Rolling(text, 2);
			EngineHost.Step(0.1f);
			Assert.True(AudioController.IsPlaying("se"));
			// A time scale of 0 acts as the game's pause.
			Time.timeScale = 0f;
			EngineHost.Step(0.1f);
			Assert.True(AudioController.GetPlayingAudioObjects("se", true)[0].IsPaused());
			Time.timeScale = 1f;
			EngineHost.Step(0.1f);
			Assert.True(AudioController.IsPlaying("se"));
			Rolling(text, 1);
			EngineHost.Step(0.1f);
			// Passing true includes paused objects, so an empty result shows the sound stopped
			// rather than paused.
			Assert.Empty(AudioController.GetPlayingAudioObjects("se", true));
		}

		[Fact]
		public void ListenerFollowsItsTargetAndTakesOverFromTheSystemListener()
		{
			World.Launch();
			EngineHost.Step(0.1f);
			BCR_TPS_AudioListener listener = new GameObject("Listener").AddComponent<BCR_TPS_AudioListener>();
			Transform target = new GameObject("Player").transform;
			target.position = new Vector3(5f, 0f, 0f);
			listener.SetTarget(target, target);
			listener.m_positionOffset = Vector3.up;
			EngineHost.Step(0.1f);
			// The offset of one unit up lifts the target's (5,0,0) to (5,1,0).
			Assert.Equal(new Vector3(5f, 1f, 0f), listener.transform.position);

			listener.SetEnable(true);
			// Enabling this listener switches off the listener under the main system.
			Assert.False(World.MainSystem.GetComponentInChildren<AudioListener>().enabled);
			Assert.Same(listener.GetComponent<AudioListener>(), AudioController.GetCurrentAudioListener());
		}
	}
}
