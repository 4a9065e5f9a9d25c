/*
 * Drives the main-menu background by filling several text labels from player, supporter, box and
 * medal data and then running a tween and typewriter intro, either staged or jumped to its final
 * state. Iniitalize must run first, because it collects every child tween into allTweens, which
 * the play, stop and Update code loop over. PlayDynamic sets seq to SIBYL, and Update then moves
 * it through CONNECT and LOGO back to NONE, waiting on each stage. isPlaying reports whether that
 * chain is still running.
 */
using UnityEngine;
using CynoLor;

namespace GameMenu
{
	public class GameMenuMainBG : FBehaviour {

		[SerializeField]
		UILabel idLog;
		[SerializeField]
		UILabel mainLog;
		[SerializeField]
		UILabel missionLog;
		[SerializeField]
		UILabel missionGraphLog;
		[SerializeField]
		UILabel medalLog;
		[SerializeField]
		UILabel boxLog;

		[Header("Tween")]
		[SerializeField]
		FTweenPosition seekTween;
		[SerializeField]
		FTween sibylEndTween;
		[SerializeField]
		FTween[] sibylTweens;
		[SerializeField]
		FTween[] connectTweens;
		[SerializeField]
		FTween logoInTween;

		[SerializeField]
		FNGUITypeWriter[] typeWriters;

		[SerializeField]
		float typeWriteUnitTime = 0.1f;


		FTween[] allTweens;
		UISprite seekSprite;

		static readonly string MAIN_LOG =
			"■ Sibyl System\n" +
			"    ON■■■■■■■■■■ UPDATE DONE\n" +
			"■ Criminal Investigation Section of Department Public Safety\n" +
			"■ Person in charge of one.\n" +
			"■ System device User ID-CTRL:{0:9D}\n" +
			"    Access Done.\n" +
			"■ System Scan...\n" +
			"    OK\n" +
			"■ Complete ...";
		static readonly string MISSION_LOG =
			"■ Scanning Average Area Stress...\n" +
			"    Spreading Psycho hazard area\n" +
			"\n" +
			"■ Be aware of the various factors.";
		static readonly string MISSION_GRAPH_LOG =
			"Psycho hazard\n" +
			"{0:X}-{1:X}-{2:X}-{3:X}";
		static readonly string MEDAL_LOG =
			"■ MEDAL Information Scanning...\n" +
			"    {0:D} achivements are avairable.\n" +
			"\n" +
			"■ Notice {1:D}";
		static readonly string BOX_LOG =
			"■ BOX Information Scanning...\n" +
			"    Checking items of non-acquired.\n" +
			"\n" +
			"■ Notice {0:D}";

		/// <summary>
		/// Seek indexes this by the integer value of MENUPRIMARYPAGE, so a page value outside 0 to
		/// 4 throws IndexOutOfRangeException.
		/// </summary>
		static Vector3[] SEEK_POSITION = new Vector3[5]
		{
			new Vector3(-308f, 114f, 0f), // STORY
			new Vector3(-308f, 394f, 0f), // MEDAL
			new Vector3(-308f, 354f, 0f), // TIPS
			new Vector3(-308f, -164f, 0f), // BOX
			new Vector3(-308f, 40f, 0f), // PROPERTY
		};

		enum SEQ
		{
			NONE,
			SIBYL,
			CONNECT,
			LOGO,
		}
		SEQ seq;

		GameMenuFooterManager footer;

		public bool isPlaying {
			get {
				return (seq != SEQ.NONE);
			}
		}

		public void Iniitalize(GameMenuFooterManager footer = null) {
			this.footer = footer;
			allTweens = GetComponentsInChildren<FTween>(true);
			foreach (var tween in allTweens) {
				tween.enabled = true;
			}
			foreach (var writer in typeWriters) {
				writer.Initialize();
			}
			seekSprite = seekTween.GetComponent<UISprite>();
			if (seekSprite != null) {
				// The marker sprite's alpha follows the tween's timeline, so it fades in as it
				// moves.
				seekTween.onUpdated = (tween) => {
					seekSprite.alpha = tween.timeLine;
				};
			}
		}

		void Update() {
			switch (seq) {
				case SEQ.NONE:
				break;

				case SEQ.SIBYL:
				if (sibylEndTween.isPlaying) {
					break;
				}
				foreach (var tween in connectTweens) {
					tween.Play();
				}
				seq = SEQ.CONNECT;
				break;

				case SEQ.CONNECT:
				// Waits until no typewriter is still writing, then starts the logo tween and calls
				// FrameIn with false, where PlayStatic passes true.
				if (IsPlayingTypeWriter(typeWriters)) {
					break;
				}
				logoInTween.Play();
				if (footer != null) {
					footer.FrameIn(false);
				}
				seq = SEQ.LOGO;
				break;

				case SEQ.LOGO:
				if (logoInTween.isPlaying) {
					break;
				}
				// Once the logo finishes, tweens that have stopped are disabled, tweens still
				// playing stay enabled, and the sequence returns to idle.
				foreach (var tween in allTweens) {
					tween.enabled = tween.isPlaying;
				}
				seq = SEQ.NONE;
				break;
			}
		}

		/// <summary>
		/// Starts the staged intro: the sibyl tweens, the typewriters and the sound effect start
		/// here, and Update runs the later stages.
		/// </summary>
		public void PlayDynamic() {
			CreateLogText();
			foreach (var tween in sibylTweens) {
				tween.Play();
			}
			foreach (var writer in typeWriters) {
				writer.Play(typeWriteUnitTime);
			}
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[5]);

			seq = SEQ.SIBYL;
		}

		public void PlayStatic() {
			CreateLogText();
			foreach (var tween in allTweens) {
				// Looping tweens keep running and every other tween snaps to its end state, so the
				// screen looks as it does after the intro; seq is left unchanged.
				if (tween.loop) {
					tween.Play();
					continue;
				}
				tween.StateEnd();
			}
			foreach (var writer in typeWriters) {
				writer.DispAll();
			}
			if (footer != null) {
				footer.FrameIn(true);
			}
		}

		public void Stop() {
			foreach (var tween in allTweens) {
				tween.Stop();
			}
			foreach (var writer in typeWriters) {
				writer.Stop();
			}
		}
		
		public void Seek(MENUPRIMARYPAGE primary, bool immediate=false) {
			seekTween.enabled = true;
			// Starts from the current local position, so a seek issued mid-move continues from
			// wherever the marker is; with immediate set, the marker goes straight to the target.
			seekTween.from = seekTween.localPosition;
			seekTween.to = SEEK_POSITION[(int)primary];
			if (!immediate) {
				seekTween.Play();
			} else {
				seekTween.StateEnd();
			}
		}

		bool IsPlayingTween(FTween[] tweens) {
			bool playing = false;
			foreach (var tween in tweens) {
				if (tween.isPlayingAll) {
					playing = true;
					break;
				}
			}
			return playing;
		}

		bool IsPlayingTypeWriter(FNGUITypeWriter[] writers) {
			bool playing = false;
			foreach (var writer in writers) {
				if (writer.isPlaying) {
					playing = true;
					break;
				}
			}
			return playing;
		}

		enum DAY_OF_WEEK
		{
			SUN,
			MON,
			TUE,
			WED,
			THU,
			FRI,
			SAT,
		}

		void CreateLogText() {
			var player = Singleton<PlayerDataManager>.Instance.Player;
			var supporter = Singleton<CharacterDataManager>.Instance.Supporter;
			var now = System.DateTime.Now;
			// System.DayOfWeek numbers Sunday as 0, matching this enum's order, so the cast prints
			// names such as MON.
			var day = (DAY_OF_WEEK)now.DayOfWeek;

			string ste = (player.Type == 2) ? "ENF" : "INS";
			// With int arguments, Range excludes the maximum and yields 0 to 254, so each
			// replacement tag has a 1 in 255 chance.
			int r = UnityEngine.Random.Range(0, 255);
			if (r == 0) {
				ste = "SOE";
			}
			else if (r == 1) {
				ste = "ABE";
			}

			// Builds the date digits in day-month-year order, the weekday, the nine-digit
			// zero-padded user ID (42 becomes 000000042) and the tag; a second line shows the last
			// support character and the supporter's tag, which is INS when there is no supporter.
			idLog.text = "■ " +
				now.ToString("ddMMyyyy") + "-" +
				day + "-" +
				player.UserId.ToString("D9") + "-" +
				ste +
				"\n      ■ SUP-" + player.LastSupportChara + "-" +
				((supporter != null && supporter.Type == 2) ? "ENF" : "INS");

			mainLog.text = string.Format(
				MAIN_LOG,
				player.UserId.ToString("D9")
			);

			missionLog.text = string.Format(
				MISSION_LOG,
				player.CrimeCoef,
				player.BodyCoef,
				player.IntelliCoef,
				player.MentalCoef
			);

			missionGraphLog.text = string.Format(
				MISSION_GRAPH_LOG,
				player.CrimeCoef,
				player.BodyCoef,
				player.IntelliCoef,
				player.MentalCoef
			);

			boxLog.text = string.Format(
				BOX_LOG,
				Singleton<BoxDataManager>.Instance.BoxItems.Count
			);

			var saveData = Singleton<GlobalDataManager>.Instance.medalData;
			// The notice count adds new and completed medals, plus unchecked saved entries when
			// save data exists; without save data, the available count falls back to 0.
			var noActiveNum
				= Singleton<MedalDataManager>.Instance.AllNewMedalData.Count
				+ Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Count;
			if (saveData != null) {
				noActiveNum += saveData.GetNonCheckCount();
			}
			medalLog.text = string.Format(
				MEDAL_LOG,
				saveData != null ? saveData.ids.Count : 0,
				noActiveNum
			);
		}
	}
}
