/*
 * Drives one cell of a photo grid. Initialize fills the labels and sprites from a Photo and starts
 * a staggered fade-in. The LevelUp and Unlock coroutines run the level and lock animations and
 * yield until their tweens stop. PushButton passes the photo to the page manager so it can show
 * its details.
 */
using System.Collections;
using CynoLor;
using UnityEngine;

namespace GameMenu
{
	public class GameMenuPhotoList : FBehaviour
	{
		[SerializeField]
		private UILabel photoNo;

		[SerializeField]
		private UILabel photoLevel;

		[SerializeField]
		private UISprite photoImage;

		[SerializeField]
		private UISprite photoLock;

		[SerializeField]
		private UISprite photoBG;

		[SerializeField]
		private UISprite voiceIcon;

		[SerializeField]
		private FTweenNGUIColor inTween;

		[SerializeField]
		private FTween lvBlinkTween;

		[SerializeField]
		private FTween lvGlowTween;

		[SerializeField]
		private FTween[] unlockTweens;

		private static readonly string[] PHOTO_FRAME_NAME = new string[5] { "PhotoBG02@sprite", "PhotoBG03@sprite", "PhotoBG02@sprite", "PhotoBG01@sprite", "PhotoBG01@sprite" };

		private GameMenuPhotoPageManager master;

		private Photo photoData;

		private int lvBlinkCount;

		public Photo data
		{
			get
			{
				return photoData;
			}
		}

		public void Initialize(GameMenuPhotoPageManager master, Photo photo, UIAtlas atlas, int index)
		{
			if (master == null || photo == null)
			{
				// The cell is hidden and none of its fields are set.
				goActive = false;
				return;
			}
			this.master = master;
			photoData = photo;
			// D4 zero-pads the number, so photo number 7 shows as 0007.
			photoNo.text = string.Format("[i]{0:D4}", photo.PhotoNo);
			photoLevel.text = "[i]" + photo.PhotoLv;
			photoImage.atlas = atlas;
			photoImage.spriteName = string.Format("Photo_S_{0:D10}", photo.PhotoId);
			photoImage.MakePixelPerfect();
			switch ((PhotoTypeEnum)photo.PhotoType)
			{
			case PhotoTypeEnum.AREA:
				// PhotoRank indexes the five frame names, so it must lie in the range 0 to 4.
				photoBG.spriteName = PHOTO_FRAME_NAME[photo.PhotoRank];
				break;
			case PhotoTypeEnum.SPECIAL:
				photoBG.spriteName = "PhotoBG04@sprite";
				break;
			case PhotoTypeEnum.EVENT:
				photoBG.spriteName = "PhotoBG05@sprite";
				break;
			case PhotoTypeEnum.MEDAL:
				photoBG.spriteName = "PhotoBG06@sprite";
				break;
			}
			photoLock.enabled = !photo.IsUnlock;
			photoLock.fillAmount = 1f;
			voiceIcon.enabled = photo.VoiceUnlockLv > 0;
			voiceIcon.color = ((!photo.IsVoiceUnlock) ? Color.gray : Color.white);
			// Columns count from the right and rows repeat every four, with the fourth row of a
			// cycle using the second row's offset. Index 4 gives column 1 and row 1, so the delay
			// is 0.05*(1+1)+0.04 = 0.14s. Index 9 gives column 2 and rowInCycle 3, which is
			// treated as 1, so the delay is 0.19s.
			int column = 2 - index % 3;
			int row = index / 3;
			int rowInCycle = row % 4;
			// Alpha starts at 0 so the cell stays hidden until its delayed tween begins.
			inTween.widgets[0].alpha = 0f;
			inTween.enabled = true;
			inTween.startDelay = 0.05f * (float)(column + ((rowInCycle < 3) ? rowInCycle : 1)) + 0.04f;
			// A negative index calls StateEnd instead of playing the tween.
			if (index < 0)
			{
				inTween.StateEnd();
			}
			else
			{
				inTween.Play(0f);
			}
		}

		public IEnumerator LevelUp()
		{
			if (!(photoData == null))
			{
				// Shows the previous level first. The blink then plays twice, the second time
				// after a 0.4s delay, and afterwards the glow starts and the new level appears.
				photoLevel.text = "[i]" + (photoData.PhotoLv - 1);
				lvBlinkCount = 0;
				lvBlinkTween.endDelay = 0f;
				lvBlinkTween.Play();
				lvBlinkTween.onFinished = delegate(FTween tween)
				{
					lvBlinkCount++;
					if (lvBlinkCount < 2)
					{
						tween.endDelay = 0.4f;
						tween.Play();
					}
					else
					{
						lvGlowTween.Play();
						photoLevel.text = "[i]" + photoData.PhotoLv;
					}
				};
				while (lvBlinkTween.isPlaying || lvGlowTween.isPlaying)
				{
					yield return null;
				}
			}
		}

		public IEnumerator Unlock()
		{
			photoLock.enabled = true;
			FTween[] array = unlockTweens;
			foreach (FTween tween in array)
			{
				tween.enabled = true;
				tween.Play();
			}
			bool loop = true;
			// Polls once per frame until no unlock tween is playing, then hides the lock.
			while (loop)
			{
				loop = false;
				array = unlockTweens;
				foreach (FTween tween2 in array)
				{
					if (tween2.isPlaying)
					{
						loop = true;
						break;
					}
				}
				yield return null;
			}
			photoLock.enabled = false;
		}

		public void PushButton()
		{
			master.CallPhotoInfo(photoData);
		}
	}
}
