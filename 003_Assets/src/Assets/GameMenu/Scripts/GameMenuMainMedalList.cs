/*
 * Displays one medal row in the medal menu. Initialize fills the icon, name, count labels,
 * progress bar, category-coloured gauge and info button from a Medal and its owning
 * GameMenuMainMedal. After that, Update refreshes the remaining-time label every frame. PushButton
 * passes the medal to the owner's CallMedalInfo and hides the unread notice, so it needs
 * Initialize to have set the owner first.
 */
using UnityEngine;
using CynoLor;

namespace GameMenu
{
public class GameMenuMainMedalList : FBehaviour
{
	[SerializeField]
	private UISprite medalIcon;
	[SerializeField]
	private UILabel medalName;
	[SerializeField]
	private UILabel nowNum;
	[SerializeField]
	private UILabel maxNum;
	[SerializeField]
	private UIProgressBar progress;
	[SerializeField]
	private UILabel limit;
	[SerializeField]
	private Transform percentRoot;
	[SerializeField]
	private Evac_UIButton infoButton;
	[SerializeField]
	private UISprite infoButtonSprite;
	[SerializeField]
	private GameObject notice;
	[SerializeField]
	private FTween noticeLight;

	private GameMenuMainMedal master = null;
	private Medal medalData = null;

	/// <summary>
	/// Capacity and maximum are both 64, so the text built here must stay within 64 characters. It
	/// is cleared and reused on each refresh rather than allocated again.
	/// </summary>
	private System.Text.StringBuilder sb = new System.Text.StringBuilder(64, 64);

	/// <summary>
	/// Indexed by the integer value of the owner's selected category. The pressed state uses the
	/// same name with ".pressed" appended.
	/// </summary>
	private static readonly string[] INFO_SPRITE_NAME =
	{
		null,
		"Button10@button",
		"Button11@button",
		"Button12@button",
	};

	public Medal data
	{
		get
		{
			return this.medalData;
		}
	}

	public void Initialize(GameMenuMainMedal master, Medal medal)
	{
		// With missing input the row is hidden and its earlier owner and medal are kept.
		if (master == null || medal == null)
		{
			this.goActive = false;
			return;
		}

		// A row that already had an owner is being re-filled, so the notice light tween is
		// restarted.
		if (this.master != null)
		{
			this.noticeLight.Play();
		}

		this.master = master;
		this.medalData = medal;

		this.medalIcon.spriteName = medal.RewardItem.ItemIconName_S;
		this.medalIcon.MakePixelPerfect();
		this.medalName.text = "[i]" + this.medalData.AchName;
		this.nowNum.text = "[i]" + this.medalData.NowCnt;
		this.maxNum.text = "[i]" + this.medalData.Condition;
		// For example, NowCnt 3 and Condition 10 give 0.3.
		this.progress.value = (float)this.medalData.NowCnt / (float)this.medalData.Condition;

		UISprite progressForeground = (this.progress.foregroundWidget as UISprite);

		// Any other category leaves the gauge sprite as it was.
		switch (master.selectedCategory)
		{
		case MEDAL_CATEGORY_ID.BATTLE:
			progressForeground.spriteName = "AchievementGageBlue@sprite";
			break;
		case MEDAL_CATEGORY_ID.MISSION:
			progressForeground.spriteName = "AchievementGageGreen@sprite";
			break;
		case MEDAL_CATEGORY_ID.EVENT:
			progressForeground.spriteName = "AchievementGageYellow@sprite";
			break;
		}

		// DateTime.MaxValue means the medal has no time limit. The percent group then shifts right
		// into the space left by the hidden limit label.
		if (this.medalData.LimitTime != System.DateTime.MaxValue)
		{
			this.percentRoot.localPosition = new Vector3(69.0f, -18.0f, 0f);
			this.limit.enabled = true;

			this.UpdateLimitTime();
		}
		else
		{
			this.percentRoot.localPosition = new Vector3(122.0f, -18.0f, 0f);
			this.limit.enabled = false;
		}

		var iconIndex = (int)this.master.selectedCategory;
		this.infoButton.normalSprite = INFO_SPRITE_NAME[iconIndex];
		this.infoButton.hoverSprite = INFO_SPRITE_NAME[iconIndex];
		this.infoButton.disabledSprite = INFO_SPRITE_NAME[iconIndex];
		this.infoButton.pressedSprite = INFO_SPRITE_NAME[iconIndex] + ".pressed";
		this.infoButton.SetState(UIButtonColor.State.Normal, true);

		// If none is assigned in the inspector, the sprite on the button's own GameObject is used.
		if (infoButtonSprite == null)
		{
			infoButtonSprite = this.infoButton.gameObject.GetComponent<UISprite>();
		}

		infoButtonSprite.spriteName = INFO_SPRITE_NAME[iconIndex];

		// The notice shows only for medals not yet checked.
		this.notice.SetActive(medalData != null && !medalData.IsChecked);
	}

	public void StartAnimation()
	{
		this.noticeLight.Play();
	}

	public void StopAnimation()
	{
		this.noticeLight.Stop();
	}

	public void PushButton()
	{
		this.master.CallMedalInfo(this.medalData);
		if (notice.activeInHierarchy)
		{	
			notice.SetActive(false);
		}
	}

	private void Update()
	{
		this.UpdateLimitTime();
	}

	private void UpdateLimitTime()
	{
		if (this.medalData == null)
		{
			// 今ある全てのメダルのデータが入ってくるので、nullだとエラーでつらいのでここで。
			return;
		}

		// Rows without a time limit skip the per-frame text building.
		if (!this.limit.enabled)
		{
			return;
		}

		this.sb.Length = 0;

		// RemainTime is in seconds. For example, 90000 gives "あと 1日", 5400 gives 1 hour and
		// 5400/60−60 = 30 minutes, and 45 gives "あと 45秒", since seconds appear only when both
		// hours and minutes are zero.
		if (this.medalData.RemainTime > 0)
		{
			this.limit.color = new Color32(255, 184, 0, 255);

			// 「あと 」
			this.sb.Append("あと ");

			int days = 60 * 60 * 24;
			int days_time = medalData.RemainTime / days;

			// 「0日」
			if (days_time > 0)
			{
				this.sb.Append(days_time);
				this.sb.Append("日");
			}
			else
			{
				int hour = 3600;
				int hour_time = medalData.RemainTime / hour;

				if (hour_time > 0)
				{
					this.sb.Append(hour_time);
					this.sb.Append("時間");
				}

				int minutes = 60;
				int min_time = medalData.RemainTime / minutes - (minutes * hour_time);

				if (min_time > 0)
				{
					this.sb.Append(min_time);
					this.sb.Append("分");
				}

				if (hour_time == 0 && min_time == 0)
				{
					this.sb.Append(medalData.RemainTime);
					this.sb.Append("秒");
				}
			}

			this.limit.text = sb.ToString();
		}
		else
		{
			// Zero or negative remaining time shows the ended text in red.
			this.limit.text = "終了";
			this.limit.color = Color.red;
		}
	}
}
}
