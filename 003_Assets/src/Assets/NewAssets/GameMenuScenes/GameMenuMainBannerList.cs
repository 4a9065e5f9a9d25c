/*
 * Shows one home-screen banner in a centered scrolling list and turns a tap on it into navigation.
 * Initialize must run first: it stores the page manager, the centering component and the banner
 * data, and it clears any texture already on the UITexture so DownloadImage will fetch a new one.
 * DownloadImage then fills the texture from data.imgURL, and OnDestroy releases that downloaded
 * texture.
 */
using UnityEngine;
using System.Collections;
using CynoLor;

namespace GameMenu
{
	public class GameMenuMainBannerList : FBehaviour {

		GameMenuMainPageManager master;
		UITexture banner;
		UICenterOnChild center;
		HomeBannerData data;
		/// <summary>
		/// Set while DownloadImage runs, so a second call that starts before the first finishes
		/// exits at once instead of downloading again.
		/// </summary>
		bool loading;

		public float alpha {
			get { return banner.alpha; }
			set { banner.alpha = value; }
		}

		public void Initialize(GameMenuMainPageManager master, UICenterOnChild center, HomeBannerData data) {
			this.master = master;
			this.center = center;
			banner = GetComponent<UITexture>();
			// Without a UITexture the method returns before data is stored, so DownloadImage later
			// exits on its null data check.
			if (banner == null) {
				return;
			}
			this.data = data;

			if (banner.mainTexture != null) {
				DestroyImmediate(banner.mainTexture);
				banner.mainTexture = null;
			}
		}

		void OnDestroy() {

			// The built-in white texture used as the download fallback is left alone, and only a
			// downloaded texture is destroyed.
			if (banner != null && banner.mainTexture != null && banner.mainTexture != Texture2D.whiteTexture) {
				DestroyImmediate(banner.mainTexture);
				banner.mainTexture = null;
			}

		}

		void OnPress(bool pressed) {
			master.SetBannerMoving(!pressed);
		}

		void OnClick() {
			// Only the banner that UICenterOnChild currently centers reacts, so tapping a partly
			// visible neighbour does nothing.
			if (center.centeredObject != cachedGameObject) {
				return;
			}

			if (!Singleton<GlobalDataManager>.Instance.enableInputWithStartInput()) {
				return;
			}

			switch (data.type) {
				case WEB_BANNER_TYPE.NONE:
				break;

				case WEB_BANNER_TYPE.TO_SHOP:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
				Singleton<GameMenuManager>.Instance.PressFooter("ShopButton");
				break;

				case WEB_BANNER_TYPE.TO_MISSION:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
				Singleton<GameMenuManager>.Instance.PressFooter("MissionButton");
				break;

				case WEB_BANNER_TYPE.TO_CHARA:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
				Singleton<GameMenuManager>.Instance.PressFooter("CharaButton");
				break;

				case WEB_BANNER_TYPE.TO_PHOTO:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
				Singleton<GameMenuManager>.Instance.PressFooter("PhotoButton");
				break;

				case WEB_BANNER_TYPE.TO_MEDAL:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
				master.PushButton("ButtonToMEDAL");
				break;

				case WEB_BANNER_TYPE.TO_BOX:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
				master.PushButton("ButtonToBOX");
				break;

				case WEB_BANNER_TYPE.URL:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[5]);
				Application.OpenURL(data.url_ja);
				break;

				case WEB_BANNER_TYPE.WEBVIEW:
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[5]);
				Singleton<GameMenuManager>.Instance.WebViewDialogTransition(data.url_ja);
				break;
			}
		}

		public IEnumerator DownloadImage() {
			if (data == null) {
				yield break;
			}
			else if (banner.mainTexture != null || loading) {
				yield break;
			}
			string url = data.imgURL;

			loading = true;
			// Starts at 1, so the loop makes at most two attempts: a first failure drops it to 0
			// and a second to -1, which ends the loop and leads to the gray white-texture
			// fallback.
			int retryCount = 1;
			while (retryCount >= 0) {
				using (WWW www = new WWW(url)) {
					yield return www;
					if (string.IsNullOrEmpty(www.error)) {
						Texture2D tex = www.texture;
						banner.mainTexture = tex;
						banner.mainTexture.wrapMode = TextureWrapMode.Clamp;
						banner.mainTexture.filterMode = FilterMode.Bilinear;
						break;
					} else {
						retryCount--;
					}
				}
			}
			if (banner.mainTexture == null) {
				banner.mainTexture = Texture2D.whiteTexture;
				banner.color = Color.gray;
			}

			loading = false;
		}
	}
}
