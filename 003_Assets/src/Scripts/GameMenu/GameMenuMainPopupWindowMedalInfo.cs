/*
 * Shows one medal's details: its name, progress count and bar, description, reward text and, for
 * medals with a limit time, a live countdown. Initialize copies everything from the Medal and
 * keeps the medal in medalData. Update then rebuilds the countdown every frame through
 * UpdateLimitTime. That method does nothing until a medal is stored and the limit label is
 * enabled.
 */
using UnityEngine;
using System.Text;

namespace GameMenu
{
	public class GameMenuMainPopupWindowMedalInfo : Evac_PopupWindow
	{
		[SerializeField] UISprite medalIcon;
		[SerializeField] UILabel medalName;
		[SerializeField] UILabel nowNum;
		[SerializeField] UILabel maxNum;
		[SerializeField] UIProgressBar progress;
		[SerializeField] UILabel description;
		[SerializeField] UILabel itemName;
		[SerializeField] UILabel limit;
		[SerializeField] Transform percentRoot;
		
		private Medal medalData;
		
		/// <summary>
		/// Reused every frame so no new builder is created. Its maximum capacity is 64 characters,
		/// so longer countdown text would throw.
		/// </summary>
		StringBuilder sb = new StringBuilder( 64, 64 );

		public void Initialize( MEDAL_CATEGORY_ID category, Medal medal, bool completeInfo )
		{
			if( medal == null )
			{
				return;
			}
			this.medalData = medal;
			
			this.medalIcon.spriteName = medal.RewardItem.ItemIconName_S;
			this.medalIcon.MakePixelPerfect();
			
			this.medalName.text = this.medalData.AchName;
			this.nowNum.text = this.medalData.NowCnt.ToString();
			this.maxNum.text = this.medalData.Condition.ToString();
			// Fraction of the condition reached, e.g. 3 of 10 gives 0.3.
			this.progress.value = (float)this.medalData.NowCnt / (float)this.medalData.Condition;
			UISprite progressBar = this.progress.foregroundWidget as UISprite;
			
			// Any category other than the three listed keeps the gauge sprite set in the prefab.
			switch( category )
			{
			case MEDAL_CATEGORY_ID.BATTLE:
				progressBar.spriteName = "AchievementGageBlue@sprite";
				break;
			case MEDAL_CATEGORY_ID.MISSION:
				progressBar.spriteName = "AchievementGageGreen@sprite";
				break;
			case MEDAL_CATEGORY_ID.EVENT:
				progressBar.spriteName = "AchievementGageYellow@sprite";
				break;
			}
			
			this.description.text = this.medalData.Description;
			
			if( this.medalData.RewardCategory != 2 )
			{
				// 通常評価報酬獲得
				this.itemName.text = "[b]【報酬】" + this.medalData.RewardItem.ItemName + "ｘ" + this.medalData.RewardItem.ItemNum;
			}
			else
			{
				// 写真獲得
				int serialNo = Singleton<PhotoDataManager>.Instance.GetPhotoSerialNo( this.medalData.RewardPhotoId );
				// Photo rewards add the photo's serial number padded to four digits, e.g. 7
				// becomes "[No:0007] ".
				this.itemName.text = "[b]【報酬】" + this.medalData.RewardItem.ItemName + string.Format( "[No:{0:D4}] ", serialNo ) + "ｘ" + this.medalData.RewardItem.ItemNum;
			}
			
			// 期限付き称号
			if( this.medalData.LimitTime != System.DateTime.MaxValue )
			{
				// The percent group moves left to make room for the limit label. It goes back to x
				// 114 when the medal has no limit.
				this.percentRoot.localPosition = new Vector3( 47f, -18f, 0f );
				this.limit.enabled = true;
				this.UpdateLimitTime();
			}
			else
			{
				this.percentRoot.localPosition = new Vector3( 114f, -18f, 0f );
				this.limit.enabled = false;
			}
			
			// 完了ポップアップなら称号を受け取っている状態にする
			// 詳細表示ボタンではログで表示するため、ここでの獲得称号は閲覧済みフラグを立てる
			if( completeInfo == false )
			{
				this.medalData.IsChecked = true;
			}
		}
		
		void Update()
		{
			this.UpdateLimitTime();
		}
		
		private void UpdateLimitTime()
		{
			if( this.medalData == null )
			{
				return;
			}
			
			if( this.limit.enabled == false )
			{
				return;
			}
			
			// Cleared before each rebuild. When RemainTime is zero or less, the label ends up
			// empty.
			this.sb.Length = 0;
			
			if( this.medalData.RemainTime > 0)
			{
				this.limit.color = new Color32( 255, 184, 0, 255 );
				this.sb.Append( "あと " );
				
				int SEC_ONEDAY = 24 * 60 * 60;
				// Whole days take priority: 200000 seconds gives day 2, and the text is only "あと
				// 2日".
				int day = this.medalData.RemainTime / SEC_ONEDAY;
				if( day > 0 )
				{
					this.sb.Append( day );
					this.sb.Append( "日" );
				}
				else
				{
					int SEC_ONEHOUR = 60 * 60;
					int hour = this.medalData.RemainTime / SEC_ONEHOUR;
					if( hour > 0 )
					{
						this.sb.Append( hour );
						this.sb.Append( "時間" );
					}
					int SEC_ONEMIN = 60;
					// Counts the minutes left after whole hours: 5400 seconds gives hour 1 and min
					// 90 - 60 = 30, shown as 1時間30分.
					int min = this.medalData.RemainTime / SEC_ONEMIN - SEC_ONEMIN * hour;
					if( min > 0 )
					{
						this.sb.Append( min );
						this.sb.Append( "分" );
					}
					// Under one minute the raw second count is shown, e.g. 45 gives 45秒.
					if( hour == 0 && min == 0 )
					{
						this.sb.Append(this.medalData.RemainTime);
						this.sb.Append( "秒" );
					}
				}
			}
			
			this.limit.text = this.sb.ToString();
		}
	}
}
