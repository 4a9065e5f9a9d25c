/*
 * Drives the menu footer. Initialize creates one notice badge per primary page under the matching
 * root, hides every selection highlight and runs RefreshMenuFooterDisplay once. After that,
 * RefreshMenuFooterDisplayRepeating reruns the refresh on an Invoke schedule. Each refresh counts
 * down to the next periodic stress care, runs it when due and writes the remaining hours:minutes.
 * PressFooter moves the highlight and plays that page's blink only once FrameIn has run, unless
 * the caller forces it. The serialized arrays and notices are all indexed by MENUPRIMARYPAGE and
 * need MAX entries. Initialize must run before UpdateNotice or ClearNotice, because those index
 * into notices.
 */
using UnityEngine;
using CynoLor;

namespace GameMenu
{
	/// <summary>
	/// メニューのフッター（プライマリページの切替ボタン、通知マーク、次のストレスケアまでの時間）
	/// </summary>
	public class GameMenuFooterManager : FBehaviour
	{
		#region シリアライズ変数
		[SerializeField]
		private GameObject[] selectObjects = new GameObject[(int)MENUPRIMARYPAGE.MAX];	// 選択中の表示（MENUPRIMARYPAGE順）
		[SerializeField]
		private FTween[] blinkTweens = new FTween[(int)MENUPRIMARYPAGE.MAX];			// 選択時の点滅（MENUPRIMARYPAGE順）
		[SerializeField]
		private Transform[] noticeRoots = new Transform[(int)MENUPRIMARYPAGE.MAX];		// 通知マークの親（MENUPRIMARYPAGE順）
		[SerializeField]
		private GameObject noticePrefab;
		[SerializeField]
		private FTween frameInTween;		// フッターの登場演出
		[SerializeField]
		private UILabel stressCareTimeLabel;	// 次のストレスケアまでの時間
		#endregion

		#region 定義
		private static readonly Vector3 NOTICE_POS = new Vector3(30f, 20f, 0f);
		private const int NOTICE_DEPTH = 120;

		// 定期ストレスケア（0時・6時・12時・18時）
		private const int STRESS_CARE_TIMES = 4;
		/// <summary>
		/// 21600 seconds, one quarter of a day, matching the four care times per day.
		/// </summary>
		private const int STRESS_CARE_INTERVAL_SEC = 6 * 60 * 60;
		#endregion

		private GameMenuCommonNotice[] notices = new GameMenuCommonNotice[(int)MENUPRIMARYPAGE.MAX];
		/// <summary>
		/// MAX here means no page is selected yet, so the first PressFooter call is never skipped
		/// as a repeat.
		/// </summary>
		private MENUPRIMARYPAGE nowPage = MENUPRIMARYPAGE.MAX;
		private bool isFrameIn = false;
		private string stressCareTime = "00:00";

		#region プロパティ
		/// <summary>
		/// 次のストレスケアまでの時間（"時:分"）
		/// </summary>
		public string stressCareTimeText { get { return this.stressCareTime; } }

		/// <summary>
		/// 登場演出中か
		/// </summary>
		public bool isMoving { get { return this.frameInTween.isPlaying; } }
		#endregion

		//---------------------------------------
		//! 初期化
		//---------------------------------------
		public void Initialize()
		{
			for (int i = 0; i < (int)MENUPRIMARYPAGE.MAX; ++i)
			{
				// Each page gets its own badge instance, parented, positioned and given a depth
				// before it is used.
				GameObject obj = Instantiate(this.noticePrefab) as GameObject;
				this.notices[i] = obj.GetComponent<GameMenuCommonNotice>();
				this.notices[i].SetParent(this.noticeRoots[i]);
				this.notices[i].localPosition = NOTICE_POS;
				this.notices[i].Initialize(NOTICE_DEPTH);

				GameMenuEvacUtility.SetActive(this.selectObjects[i], false);
			}
			// Resetting to MAX and clearing isFrameIn makes a re-initialized footer behave like a
			// fresh one.
			this.nowPage = MENUPRIMARYPAGE.MAX;
			this.isFrameIn = false;
			this.RefreshMenuFooterDisplay();
		}

		//---------------------------------------
		//! 表示の定期更新を始める
		//! @param	delay		最初の更新までの秒数
		//! @param	interval	更新間隔の秒数
		//---------------------------------------
		public void RefreshMenuFooterDisplayRepeating(float delay, float interval)
		{
			// Cancelling first prevents a second call from stacking another repeating schedule on
			// top of the existing one. Invoke finds the private method by its string name.
			this.CancelInvoke("RefreshMenuFooterDisplay");
			this.InvokeRepeating("RefreshMenuFooterDisplay", delay, interval);
		}

		//---------------------------------------
		//! 表示の更新（次のストレスケアまでの時間、時間が来たらストレスケア）
		//---------------------------------------
		private void RefreshMenuFooterDisplay()
		{
			PlayerDataManager playerDataManager = Singleton<PlayerDataManager>.Instance;
			PlayerBase player = playerDataManager.Player;
			// Remaining seconds equal the player's next-care second minus the current seconds
			// since the base time.
			int restSec = player.RestNextStressCareSec - (int)playerDataManager.GetBaseSecFromBaseTime();

			// Only one interval is added per call. If more than six hours were missed, restSec can
			// stay negative, shows as 00:00, and the next refresh runs another care.
			if (restSec <= 0)
			{
				// 定期ストレスケアの時刻になった
				playerDataManager.ExecAllCharacterStressCare();
				// Cycles through 0..3 for the four daily slots, so 3 wraps back to 0.
				player.StressCareLocalType = (player.StressCareLocalType + 1) % STRESS_CARE_TIMES;
				player.RestNextStressCareSec += STRESS_CARE_INTERVAL_SEC;
				// For example, a target of 100 and a current time of 130 give -30, which becomes
				// 21570 after this line.
				restSec += STRESS_CARE_INTERVAL_SEC;
				// The main page is refreshed so it reflects the stress care that was just applied.
				Singleton<GameMenuManager>.Instance.RefreshPrimaryPage(MENUPRIMARYPAGE.MAIN);
			}

			restSec = Mathf.Max(restSec, 0);
			// Tracing 21570: 21570/3600 = 5 hours, and 21570%3600 = 3570, /60 = 59 minutes, giving
			// "05:59". Seconds are dropped, not rounded.
			this.stressCareTime = string.Format("{0:D2}:{1:D2}", restSec / 3600, (restSec % 3600) / 60);
			GameMenuEvacUtility.SetText(this.stressCareTimeLabel, this.stressCareTime);
		}

		//---------------------------------------
		//! 通知マークの表示
		//! @param	index	ボタン番号（MENUPRIMARYPAGE）
		//! @param	text	表示する文字
		//! @param	isNew	NEW表示
		//---------------------------------------
		public void UpdateNotice(int index, string text, bool isNew)
		{
			// The light effect replays on every call, even when the text has not changed.
			this.notices[index].SetParam(0, isNew, text);
			this.notices[index].PlayLight();
		}

		//---------------------------------------
		//! 通知マークの消去
		//! @param	index	ボタン番号（MENUPRIMARYPAGE）
		//---------------------------------------
		public void ClearNotice(int index)
		{
			this.notices[index].SetParam(0, false, string.Empty);
		}

		//---------------------------------------
		//! ボタンを選択状態にする
		//! @param	page			選択するページ
		//! @param	isForceSet		選択中のページでも設定し直す
		//! @param	isForceBlink	登場演出前でも点滅させる
		//---------------------------------------
		public void PressFooter(MENUPRIMARYPAGE page, bool isForceSet, bool isForceBlink)
		{
			if (page == MENUPRIMARYPAGE.MAX)
			{
				return;
			}
			// Selecting the current page again does nothing unless isForceSet is true, which also
			// avoids replaying the blink.
			if (page == this.nowPage && !isForceSet)
			{
				return;
			}
			this.nowPage = page;
			for (int i = 0; i < (int)MENUPRIMARYPAGE.MAX; ++i)
			{
				GameMenuEvacUtility.SetActive(this.selectObjects[i], i == (int)page);
			}
			// Before FrameIn the footer is still off-screen or animating in, so the blink is held
			// back unless isForceBlink is true.
			if (this.isFrameIn || isForceBlink)
			{
				this.blinkTweens[(int)page].Play();
			}
		}

		//---------------------------------------
		//! フッターの登場
		//! @param	immediate	演出なしで表示する
		//---------------------------------------
		public void FrameIn(bool immediate)
		{
			// Set before the tween starts, so PressFooter calls made during the entrance animation
			// already blink.
			this.isFrameIn = true;
			if (immediate)
			{
				this.frameInTween.StateEnd();
			}
			else
			{
				this.frameInTween.Play();
			}
		}

		//---------------------------------------
		//! フッターのボタン（MainButton, ShopButton, MissionButton, CharaButton, PhotoButton）
		//---------------------------------------
		public void PushButton(string buttonName)
		{
			// The footer only forwards the button's name; the manager decides which page it maps
			// to.
			Singleton<GameMenuManager>.Instance.PressFooter(buttonName);
		}
	}
}
