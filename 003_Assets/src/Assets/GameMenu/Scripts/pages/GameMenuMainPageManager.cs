using UnityEngine;
using System.Collections;
using CynoLor;

#if STAGE_PLAYABLE
#else
// データリクエスト関連
using AssetBundleManagerCS;
#endif

public class GameMenuMainPageManager : GameMenuPrimaryPage
{
	public enum REFRESH_TYPE
	{
		ALL,
		NOTICE,
		EXTRA
	}

	[SerializeField]
	private UILabel userId;
	[SerializeField]
	private UILabel userName;
	[SerializeField]
	private UILabel userCrime;
	[SerializeField]
	private Transform userStatusRoot;
	[SerializeField]
	private UILabel supportName;
	[SerializeField]
	private UILabel supportCrime;
	[SerializeField]
	private UITexture supportCharacter;
	[SerializeField]
	private Transform supportStatusRoot;
	[SerializeField]
	private UIPanel bannerPanel;
	[SerializeField]
	private Transform medalButtonTrans;
	[SerializeField]
	private Transform boxButtonTrans;

	[Header( "Prefabs" )]
	[SerializeField]
	private GameObject noticePrefab;
	[SerializeField]
	private GameObject statusPrefab;
	[SerializeField]
	private GameObject bannerPrefab;
	[SerializeField]
	private GameObject pageMedalPrefab;
	[SerializeField]
	private GameObject pageBoxPrefab;
	[SerializeField]
	private GameObject popupMenuPrefab;
	[SerializeField]
	private GameObject itemStockListPrefab;
	[SerializeField]
	private GameObject itemStockListButton;

	[Header( "Tween" )]
	[SerializeField]
	private FTweenNGUICount userCrimeTween;
	[SerializeField]
	private FTweenNGUICount supportCrimeTween;
	[SerializeField]
	private FTweenUIColor coefBlinkTween;
	[SerializeField]
	private FTween inEndTween;
	[SerializeField]
	private FTweenNGUIDimention bannerBGTween;
	[SerializeField]
	private FTween[] inTweens;

	private GameMenuCommonNotice medalNotice = null;
	private GameMenuCommonNotice boxNotice = null;

	private GameMenuCommonStatusParts[] userStatus = new GameMenuCommonStatusParts[3];
	private GameMenuCommonStatusParts[] supportStatus = new GameMenuCommonStatusParts[3];

	private UIScrollView bannerScroll = null;
	private UIWrapContent bannerWrap = null;
	private UICenterOnChild bannerCenter = null;

	private System.Collections.Generic.List<GameMenu.GameMenuMainBannerList> bannerList = new System.Collections.Generic.List<GameMenu.GameMenuMainBannerList>(10);

	private bool bannerMoving = false;
	private float bannerStopTime = 0f;
	private float bannerLoopLength = 0f;

	private System.Text.StringBuilder sb = new System.Text.StringBuilder(255, 255);

	private AudioClip voiceClip = null;

	private static readonly Vector3[] USER_STATUS_POS =
	{
		new Vector3(224f, -53f, 0f),
		new Vector3(143f, -129f, 0f),
		new Vector3(-10f, -135f, 0f),
	};

	private static readonly Vector3[] SUPPORT_STATUS_POS =
	{
		new Vector3(115f, -181f, 0f),
		new Vector3(123f, -251f, 0f),
		new Vector3(131f, -321f, 0f),
	};

	private static readonly Vector3 NOTICE_POS = new Vector3(18f, 34f, 0f);

	private int coefBlinkCount;

	public bool isPlayingEntrance
	{
		get { return this.inEndTween.isPlaying; }
	}

	private void OnDestroy()
	{
		Resources.UnloadAsset(this.supportCharacter.mainTexture);
		this.supportCharacter.mainTexture = null;

		if(null != Singleton<SoundManager>.Instance)
		{
			Singleton<SoundManager>.Instance.loader.Release(base.name, Evac_SoundDefine.SOUND_TYPE.VOICE);
		}
		Resources.UnloadAsset(this.voiceClip);
		this.voiceClip = null;
	}

	public override void Initialize()
	{
		Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("ChangeGameMenuScene", false);

		if(Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.WC)
		{
			Singleton<GlobalDataManager>.Instance.extraType = EXTRA_UI.NONE;
		}

		PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
		SupportCharacter supporter = Singleton<CharacterDataManager>.Instance.Supporter;

		this.sb.Length = 0;
		this.sb.Append(string.Format("{0:D9}", player.UserId));
		this.sb.Insert(0, "ID-CTRL:");
		this.sb.Insert(11, "-");
		this.sb.Insert(15, "-");
		this.userId.text = this.sb.ToString();

		this.sb.Length = 0;
		this.sb.Append("[b]");
		this.sb.Append(player.Name);
		this.userName.text = this.sb.ToString();

		this.sb.Length = 0;
		this.sb.Append(player.CrimeCoef);
		if(player.CrimeCoef == 0)
		{
			this.sb.Append('0');
		}
		this.sb.Insert(this.sb.Length - 1, ".");
		this.userCrime.text = this.sb.ToString();

		this.userCrimeTween.from = 0;
		this.userCrimeTween.to = player.CrimeCoef;
		this.userCrimeTween.onUpdated = (FTween tween) =>
		{
			this.userCrime.color = GameMenu.GameMenuEvacUtility.GetCrimCoefColor(player, this.userCrimeTween.num);
		};

		this.sb.Length = 0;
		this.sb.Append("[i]");
		this.sb.Append(null != supporter ? supporter.Name : string.Empty);
		this.supportName.text = this.sb.ToString();

		this.sb.Length = 0;
		this.sb.Append(null != supporter ? supporter.CrimeCoef : 0);
		if(null == supporter || supporter.CrimeCoef == 0)
		{
			this.sb.Append('0');
		}
		this.sb.Insert(this.sb.Length - 1, ".");
		this.supportCrime.text = this.sb.ToString();

		this.supportCrimeTween.from = 0;
		this.supportCrimeTween.to = null != supporter ? supporter.CrimeCoef : 0;
		this.supportCrimeTween.onUpdated = (FTween tween) =>
		{
			this.supportCrime.color = GameMenu.GameMenuEvacUtility.GetCrimCoefColor(supporter, this.supportCrimeTween.num);
		};

		GameObject noticeObject = null;

		noticeObject = Instantiate(this.noticePrefab) as GameObject;
		this.medalNotice = noticeObject.GetComponent<GameMenuCommonNotice>();
		this.medalNotice.SetParent(this.medalButtonTrans);
		this.medalNotice.localPosition = NOTICE_POS;
		this.medalNotice.Initialize(110);

		noticeObject = Instantiate(this.noticePrefab) as GameObject;
		this.boxNotice = noticeObject.GetComponent<GameMenuCommonNotice>();
		this.boxNotice.SetParent(this.boxButtonTrans);
		this.boxNotice.localPosition = NOTICE_POS;
		this.boxNotice.Initialize(110);

		GameObject statusObject = null;

		for(int i = 0; i < 3; ++i)
		{
			GAMEMENUDEFINE.COEF coef = (GAMEMENUDEFINE.COEF)i;

			statusObject = Instantiate(this.statusPrefab) as GameObject;
			this.userStatus[i] = statusObject.GetComponent<GameMenuCommonStatusParts>();
			this.userStatus[i].SetParent(this.userStatusRoot);
			this.userStatus[i].localPosition = USER_STATUS_POS[i];
			this.userStatus[i].Initialize(player, coef, 50);
			this.userStatus[i].Play();

			statusObject = Instantiate(this.statusPrefab) as GameObject;
			this.supportStatus[i] = statusObject.GetComponent<GameMenuCommonStatusParts>();
			this.supportStatus[i].SetParent(this.supportStatusRoot);
			this.supportStatus[i].localPosition = SUPPORT_STATUS_POS[i];
			this.supportStatus[i].Initialize(supporter, coef, 50);
			this.supportStatus[i].Play();
		}

		this.bannerScroll = this.bannerPanel.GetComponent<UIScrollView>();
		this.bannerWrap = this.bannerPanel.GetComponentInChildren<UIWrapContent>();
		this.bannerCenter = this.bannerPanel.GetComponentInChildren<UICenterOnChild>();

		this.coefBlinkTween.onUpdated = (FTween tween) =>
		{
			float alpha = this.coefBlinkTween.color.a;

			this.userCrime.alpha = alpha;
			this.supportCrime.alpha = alpha;

			for(int i = 0; i < 3; ++i)
			{
				if(this.userStatus[i].IsChangeCoef(player))
				{
					this.userStatus[i].digitAlpha = alpha;
				}
				if(this.supportStatus[i].IsChangeCoef(supporter))
				{
					this.supportStatus[i].digitAlpha = alpha;
				}
			}	
		};
		this.coefBlinkTween.onFinished = (FTween tween) =>
		{
			++this.coefBlinkCount;

			if(this.coefBlinkCount < 2)
			{
				tween.endDelay = 0.4f;
				tween.Play();
			}
			else
			{
				this.userCrimeTween.enabled = true;
				this.userCrimeTween.from = (int)this.userCrimeTween.to;
				this.userCrimeTween.to = player.CrimeCoef;			
				this.userCrimeTween.Play();

				this.supportCrimeTween.enabled = true;
				this.supportCrimeTween.startDelay = 0f;
				this.supportCrimeTween.from = (int)this.supportCrimeTween.to;
				this.supportCrimeTween.to = null != supporter ? supporter.CrimeCoef : 0;
				this.supportCrimeTween.Play();

				for(int i = 0; i < 3; ++i)
				{
					this.userStatus[i].PlayCount(player);
					this.supportStatus[i].PlayCount(supporter);
				}
			}
		};

		this.Refresh(1);

		this.UpdateBannerList();

		if(null != supporter)
		{
			this.StartCoroutine(LoadCharacterImage(supporter.CharacterId, Singleton<GlobalDataManager>.Instance.extraType != EXTRA_UI.NONE));
		}

		this.bannerBGTween.onUpdated = (FTween tween) =>
		{
			Vector4 baseRegion = this.bannerPanel.baseClipRegion;
			baseRegion.z = this.bannerBGTween.sprites[0].width + 2;
			this.bannerPanel.baseClipRegion = baseRegion;
		};
		this.bannerBGTween.onFinished = (FTween tween) =>
		{
			Vector4 baseRegion = this.bannerPanel.baseClipRegion;
			baseRegion.z = 582;
			this.bannerPanel.baseClipRegion = baseRegion;
		};

		this.inEndTween.onFinished = (FTween tween) =>
		{
			foreach(var t in this.inTweens)
			{
				if(!t.loop)
				{
					t.enabled = false;
				}
			}
		};

		this.SetBannerMoving(false);
		GameMenu.GameMenuEvacUtility.SetActive(this.itemStockListPrefab, false);
	}

	public override void TurnOn()
	{
		this.SetBannerMoving(true);
	}

	public override void TurnOff()
	{
		this.SetBannerMoving(false);
	}

	public override void ActiveCallbackAddProcess()
	{
	}

	public override void Refresh(int param = 0)
	{
		// メダル通知
		SaveDataMedal sv = Singleton<GlobalDataManager>.Instance.medalData;

		// 未チェックのメダル数
		int noCheckCount = sv.GetNonCheckCount();
		bool medalNotice = false;

		if (Singleton<GlobalDataManager>.Instance.medalData.first)
		{
			medalNotice = true;
		}
		else if (noCheckCount > 0)
		{
			medalNotice = true;
		}
		else if (Singleton<MedalDataManager>.Instance.AllNewMedalData.Count > 0 || Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Count > 0)
		{
			medalNotice = true;
		}

		this.medalNotice.SetParam(0, medalNotice);

		this.medalNotice.PlayLight();

		// BOX通知
		this.boxNotice.SetParam(Singleton<BoxDataManager>.Instance.BoxItems.Count, false);

		this.boxNotice.PlayLight();

		if(param == 0)	// ALL
		{
			this.coefBlinkCount = 0;
			this.coefBlinkTween.endDelay = 0f;
			this.coefBlinkTween.Play();
		}
		else if(param == 2)	// EXTRA
		{
			switch(Singleton<GlobalDataManager>.Instance.extraType)
			{
			case EXTRA_UI.WC:
				this.StartCoroutine(this.LoadCharacterImage(9999));
				break;
			case EXTRA_UI.CHIMI:
				this.StartCoroutine(this.LoadCharacterImage(Singleton<CharacterDataManager>.Instance.Supporter.CharacterId, true));
				break;
			}
		}
	}

	private void Update()
	{
		if(null == this.bannerScroll || this.isPlayingEntrance)
		{
			return;
		}

		if(this.bannerMoving && !this.bannerScroll.isDragging)
		{
			this.bannerStopTime += Time.deltaTime;
			if(this.bannerStopTime >= 4f)
			{
				int length = this.bannerList.Count;

				if(length > 0)
				{
					Vector3 basePos = this.bannerPanel.cachedTransform.localPosition;

					if(null != this.bannerCenter.centeredObject)
					{
						FBehaviour centeredBehaviour = this.bannerCenter.centeredObject.GetComponent<FBehaviour>();
						if(null != centeredBehaviour)
						{
							if(centeredBehaviour.uniqueId.index == 0)
							{
								this.bannerPanel.cachedTransform.localPosition = Vector3.zero;
								this.bannerPanel.clipOffset = Vector3.zero;

								for(int i = 0; i < length; ++i)
								{
									this.bannerList[i].localPosition = new Vector3(this.bannerWrap.itemSize * i, 0f, 0f);
								}
								this.bannerWrap.WrapContent();
								this.bannerCenter.Recenter();
							}
							int num = centeredBehaviour.uniqueId.index + 1;
							for(int i = 0; i < length; ++i)
							{
								num = num % length;
								if(!this.bannerList[num].goActive)
								{
									++num;
									continue;
								}
								this.bannerCenter.CenterOn(this.bannerList[num].cachedTransform);
								break;
							}

							this.bannerStopTime = 0f;
						}
					}
				}
			}
		}

		float basicPosX = this.bannerPanel.cachedTransform.localPosition.x;

		float alpha = 0f;
		int listCount = this.bannerList.Count;
		for(int i=0;i<listCount;++i)
		{
			alpha = 1f-(Mathf.Abs((basicPosX + this.bannerList[i].localPosition.x))/700.0f);			
			bannerList[i].alpha = alpha;
		}

		this.UpdateItemStockList();
	}

	public void PlayEntranceDynamic()
	{
		foreach(var t in this.inTweens)
		{
			t.Play();
		}
	}

	public void PlayEntranceStatic()
	{
		foreach(var t in this.inTweens)
		{
			t.StateEnd();
		}
	}
	
	public void PushButton(string buttonName)
	{
		switch(buttonName)
		{
		case "ButtonToPORTAL":
			Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("ChangeGameMenuScene", true);
		#if STAGE_PLAYABLE
		#else
			AssetBundleManager.activeIndicator = false;
		#endif
			Application.LoadLevel("PortalMenu");
			break;
		case "ButtonToINFO":
			Singleton<GameMenuManager>.Instance.WebViewDialogTransition(buttonName);
			break;
		case "ButtonToMEDAL":
			Singleton<GameMenuManager>.Instance.AttachSecondary(this.pageMedalPrefab);
			break;
		case "ButtonToBOX":
			Singleton<GameMenuManager>.Instance.AttachSecondary(this.pageBoxPrefab);
			break;
		case "ButtonToMENU":
			Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(this.popupMenuPrefab);
			break;
		case "CharacterImage":
			if(Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.WC)
			{
				GameObject prefabBarcode = Resources.Load<GameObject>("GameMenu/Prefabs/Popup/GameMenuMainPopupWindowStaffRoll");
				if (null != prefabBarcode)
				{
					Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
					Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(prefabBarcode);
				}
			}
			else
			{
				// 現状何もしない
			}
			break;
		}
	}

	public void SetBannerMoving(bool enabled)
	{
		if(this.bannerMoving == enabled)
		{
			return;
		}

		this.bannerMoving = enabled;
		this.bannerStopTime = 0f;
	}

	private void UpdateBannerList()
	{
		HomeBannerData[] dataList = Singleton<PlayerDataManager>.Instance.GetHomeBannerDataList();

		System.Collections.Generic.List<HomeBannerData> data = new System.Collections.Generic.List<HomeBannerData>();

		if(null != dataList && dataList.Length > 0)
		{
			if(dataList.Length == 1)
			{
				data.Add(dataList[0]);
			}
			else if(dataList.Length == 2)
			{
				data.Add(dataList[1]);
				data.Add(dataList[0]);
				data.Add(dataList[1]);
				data.Add(dataList[0]);
			}
			else
			{
				int ignore = (dataList.Length / 2) + ((dataList.Length % 2) - 1);
				for(int i = ignore; i < dataList.Length; ++i)
				{
					data.Add(dataList[i]);
				}
				for(int i = 0; i < ignore; ++i)
				{
					data.Add(dataList[i]);
				}
			}
			dataList = data.ToArray();
		}

		int length = null == dataList ? 0 : dataList.Length;
		int bannerListCount = this.bannerList.Count;
		for(int i = 0; i < bannerListCount; ++i)
		{
			DestroyImmediate(this.bannerList[i].cachedGameObject);
		}
		this.bannerList.Clear();

		Transform parent = this.bannerWrap.transform;

		for(int i = 0; i < length; ++i)
		{
			this.CreateBannerList(parent, dataList[i]);
		}

		this.bannerWrap.SortBasedOnScrollMovement();
		this.bannerWrap.WrapContent();
		this.bannerCenter.Recenter();

		this.SetBannerMoving(false);

		this.bannerLoopLength = this.bannerWrap.itemSize * this.bannerList.Count;

		this.StartCoroutine(this.DownloadBanner());
	}

	private void CreateBannerList(Transform rootTrans, HomeBannerData data)
	{
		int hashCode = this.bannerList.Count;

		GameObject obj = Instantiate(this.bannerPrefab) as GameObject;
		GameMenu.GameMenuMainBannerList bannerScript = obj.GetComponent<GameMenu.GameMenuMainBannerList>();
		UNIQUEID uniqueId = UNIQUEID.Create(432345564227567616UL | UNIQUEID.INDEXBIT(hashCode));
		bannerScript.Create(rootTrans, uniqueId);
		bannerScript.Initialize(this, bannerCenter, data);
		bannerScript.localPosition = new Vector3(this.bannerWrap.itemSize * hashCode, 0f, 0f);

		this.bannerList.Add(bannerScript);
	}

	private IEnumerator LoadCharacterImage(int characterId, bool extra = false)
	{
		if(null != this.supportCharacter.mainTexture)
		{
			Resources.UnloadAsset(this.supportCharacter.mainTexture);
			this.supportCharacter.mainTexture = null;
		}
		string path = "Common/Textures/CharacterFace_L_" + characterId;
		if(extra)
		{
			path += "_EX";		
		}

		ResourceRequest req = Resources.LoadAsync<Texture2D>(path);
		while(false == req.isDone)
		{
			yield return null;
		}

		if(null != req.asset as Texture2D)
		{
			this.supportCharacter.mainTexture = req.asset as Texture2D;
			this.supportCharacter.mainTexture.wrapMode = TextureWrapMode.Clamp;
			this.supportCharacter.mainTexture.filterMode = FilterMode.Bilinear;
		}
	}

	private IEnumerator LoadCharacterVoice(int characterId)
	{
		if(null == this.voiceClip)
		{
			ResourceRequest req = Resources.LoadAsync<AudioClip>("Common/Sounds/Voices/CharacterVoice_" + characterId);
			while(false == req.isDone)
			{
				yield return null;
			}

			this.voiceClip = req.asset as AudioClip;

			if(null != this.voiceClip)
			{
				Evac_SoundData sd = Singleton<SoundManager>.Instance.loader.SetAudioClip(this.voiceClip, base.name, Evac_SoundDefine.SOUND_TYPE.VOICE, Evac_SoundDefine.CHANNEL.BGM_MAIN, false);
				sd.SetDucking(true, Evac_SoundDefine.Bgm.duckingVolumeDefault, Evac_SoundDefine.CHANNEL.BGM_MAIN, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP);
			}
		}
		Singleton<SoundManager>.Instance.PlayVOICE(base.name);
	}

	private IEnumerator DownloadBanner()
	{
		int count = this.bannerList.Count;
		for(int i=0; i<count; ++i)
		{
			yield return this.StartCoroutine(this.bannerList[i].DownloadImage());
		}
	}

	#region ItemStock
	private enum ItemStockState
	{
		WAIT,
		OPENANIM,
		VIEW,
		CLOSEANIM,
		CLOSE,
		END,
	}
	private ItemStockState m_ItemStockState = ItemStockState.WAIT;

	public void OpenItemStockList()
	{
		bool isActive = GameMenu.GameMenuEvacUtility.IsActive(itemStockListPrefab);
		// アスキスさすメニューが開いている場合、閉じる処理をおこなう
		if( itemStockListPrefab != null )
		{		
			var itemStock = itemStockListPrefab.GetComponent<GameMenuMainItemStock>();
			if( itemStock != null )
			{
				itemStock.InObjectDraw(false);
				switch( m_ItemStockState )
				{
				case ItemStockState.WAIT:
					GameMenu.GameMenuEvacUtility.SetActive(itemStockListPrefab, true);
					m_ItemStockState = ItemStockState.OPENANIM;
					break;	
				case ItemStockState.VIEW:
					itemStock.PlayAnime("Evac_PopupWindowClose");
					m_ItemStockState = ItemStockState.CLOSEANIM;
					break;		
				}
			}
		}
	}

	public void UpdateItemStockList()
	{
		// アイテムメニューコンポーネント
		var itemStock = itemStockListPrefab.GetComponent<GameMenuMainItemStock>();
		if (itemStock != null)
		{
			switch (m_ItemStockState)
			{
			case ItemStockState.WAIT:
				break;
			case ItemStockState.OPENANIM:
				if (!itemStock.IsBGAnimation())
				{
					itemStock.InObjectDraw(true);
					m_ItemStockState = ItemStockState.VIEW;
				}
				break;
			case ItemStockState.VIEW:
				if (itemStockListButton != null)
				{
					Evac_UIButton uiButton = itemStockListButton.GetComponent<Evac_UIButton>();
					uiButton.SetState(UIButtonColor.State.Disabled, true);
					uiButton.enabled = false;
				}
				break;
			case ItemStockState.CLOSEANIM:
				if (!itemStock.IsBGAnimation())
				{
					m_ItemStockState = ItemStockState.CLOSE;
				}
				break;
			case ItemStockState.CLOSE:
				itemStock.InObjectDraw(false);
				GameMenu.GameMenuEvacUtility.SetActive(itemStockListPrefab, false);
				if (itemStockListButton != null)
				{
					Evac_UIButton uiButton = itemStockListButton.GetComponent<Evac_UIButton>();
					uiButton.enabled = true;
					uiButton.SetState(UIButtonColor.State.Normal, true);
				}
				m_ItemStockState = ItemStockState.WAIT;
				break;				
			}
		}
	}
	#endregion
}
