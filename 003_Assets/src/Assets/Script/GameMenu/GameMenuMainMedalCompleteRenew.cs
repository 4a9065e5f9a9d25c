/*
 * Plays the medal-completion presentation using four prefab-built animation layers: completion
 * open, completion close, follow-up open and follow-up close. Initialize builds and hides the
 * layers and has to run before Play, because Update switches those layers on and off. Play opens
 * the completion popup through a caller-supplied factory delegate, plus a follow-up popup when the
 * medal's next achievement can be found, and then sets the INIT step. Each Update step shows a
 * layer and replays its tweeners from the start. The next step waits until none of those tweeners
 * is enabled, or until dispTime has elapsed. The run ends once all popups are closed and none
 * remain.
 */
using UnityEngine;

namespace GameMenu
{
    public class GameMenuMainMedalCompleteRenew : CynoLor.FBehaviour
    {
        [SerializeField] GameObject completeOpenPrefab;
        [SerializeField] GameObject completeClosePrefab;
        [SerializeField] GameObject nextOpenPrefab;
        [SerializeField] GameObject nextClosePrefab;
        [SerializeField]
        float dispTime = 1.0f;

        GameObject completeOpenRoot;
        GameObject completeCloseRoot;
        GameObject nextOpenRoot;
        GameObject nextCloseRoot;
        /// <summary>
        /// Tweeners gathered from each layer, including inactive children, so they can be replayed
        /// and polled as a group.
        /// </summary>
        UITweener[] completeOpenTweens;
        UITweener[] completeCloseTweens;
        UITweener[] nextOpenTweens;
        UITweener[] nextCloseTweens;

        SEQ seq = SEQ.NONE;
        float waitTime = 0.0f;
        
        GameMenuMainMedal master = null;
        Medal medal = null;
        GameMenuMainPopupWindowMedalInfo completeOpenfo = null;
        GameMenuMainPopupWindowMedalInfo nextOpenfo = null;
        CynoLor.FTweenPosition completeMove = null;
        CynoLor.FTweenPosition nextMove = null;

        //=====================================================
        //
        //		public(Unity標準)
        //
        //=====================================================
        public bool isPlaying { get { return (seq != SEQ.NONE); } }

        /// <summary>
        /// Factory Play uses to open each popup. The medal page supplies its CallMedalInfo method,
        /// whose parameters match this signature.
        /// </summary>
        public delegate GameMenuMainPopupWindowMedalInfo CreateMedalInfoEvent(Medal medal, bool complete, Evac_PopupWindowManager.CloseCallback onClose);

        //---------------------------------------
        public void Initialize()
        {
            // Each layer is instantiated under this object with SetParent(..., false), so the
            // prefab's local position, rotation and scale are kept.
            completeOpenRoot = Instantiate(completeOpenPrefab) as GameObject;
            completeOpenRoot.transform.SetParent(cachedTransform, false);
            completeCloseRoot = Instantiate(completeClosePrefab) as GameObject;
            completeCloseRoot.transform.SetParent(cachedTransform, false);
            nextOpenRoot = Instantiate(nextOpenPrefab) as GameObject;
            nextOpenRoot.transform.SetParent(cachedTransform, false);
            nextCloseRoot = Instantiate(nextClosePrefab) as GameObject;
            nextCloseRoot.transform.SetParent(cachedTransform, false);

            // The true argument includes tweeners on inactive objects, since the layers are hidden
            // right after.
            completeOpenTweens = completeOpenRoot.GetComponentsInChildren<UITweener>(true);
            completeCloseTweens = completeCloseRoot.GetComponentsInChildren<UITweener>(true);
            nextOpenTweens = nextOpenRoot.GetComponentsInChildren<UITweener>(true);
            nextCloseTweens = nextCloseRoot.GetComponentsInChildren<UITweener>(true);

            // All layers start hidden. Update shows only the one being played and hides the one
            // before it.
            completeOpenRoot.SetActive(false);
            completeCloseRoot.SetActive(false);
            nextOpenRoot.SetActive(false);
            nextCloseRoot.SetActive(false);
        }
        //---------------------------------------
        public void Play(CreateMedalInfoEvent createEvent, CategoryMedal completeCategory, Medal medal)
        {
            // Null inputs leave seq untouched, so nothing starts.
            if (completeCategory == null) return;
            if (medal == null) return;

            // INIT defers showing the first layer to the next Update rather than starting it here.
            seq = SEQ.INIT;
            
            this.medal = medal;
            // The completion popup is requested with no close callback. Its added slide of 640
            // units left over 0.2 s is only played if a follow-up exists.
            completeOpenfo = createEvent(this.medal, true, null);
            completeMove = completeOpenfo.cachedGameObject.AddComponent<CynoLor.FTweenPosition>();
            completeMove.tweenType = CynoLor.FTWEENTYPE.EASEOUT_QUAD;
            completeMove.duration = 0.2f;
            completeMove.from = Vector3.zero;
            completeMove.to = new Vector3(-640.0f, 0.0f, 0.0f);
            // The completion popup's backdrop is anchored at its left edge and resized to 1280 by
            // 1136.
            completeOpenfo.alphaBG.pivot = UIWidget.Pivot.Left;
            completeOpenfo.alphaBG.SetDimensions(1280, 1136);

            nextOpenfo = null;
            nextMove = null;
            // A NextAchId of zero or less means no follow-up. nextOpenfo then stays null, and
            // CLOSE_COMPLETE uses that to choose between finishing and sliding.
            if (medal.NextAchId > 0)
            {
                CategoryMedal temp = Singleton<MedalDataManager>.Instance.GetCategoryMedal(completeCategory.CategoryId);
                Medal nextLevel = temp != null ? temp.GetMedal(medal.NextAchId) : null;
                // 次の実績が見つからない場合、コンプリートしたカテゴリからも探す
                if (nextLevel == null) nextLevel = completeCategory.GetMedal(medal.NextAchId);

                if (nextLevel != null)
                {
                    nextOpenfo = createEvent(nextLevel, true, null);
                    // Placed 640 units right, so its slide to the centre runs alongside the
                    // completion popup's slide out.
                    nextOpenfo.transform.localPosition = new Vector3(640.0f, 0.0f, 0.0f);
                    nextMove = nextOpenfo.cachedGameObject.AddComponent<CynoLor.FTweenPosition>();
                    nextMove.tweenType = CynoLor.FTWEENTYPE.EASEOUT_QUAD;
                    nextMove.duration = 0.2f;
                    nextMove.from = new Vector3(640.0f, 0.0f, 0.0f);
                    nextMove.to = Vector3.zero;
                    nextOpenfo.alphaBG.enabled = false; // BGオフで半背景用の Sprite を流用
                }
            }
        }

        //=====================================================
        //
        //		private(Unity標準)
        //
        //=====================================================
        //---------------------------------------
        private void Update()
        {
            float delta = Time.deltaTime;
            switch (seq)
            {
                case SEQ.INIT:
                    {
                        completeOpenRoot.SetActive(true);
                        PlayTweens(completeOpenTweens);
                        seq = SEQ.FRAMEIN;
                    }
                    break;
                case SEQ.FRAMEIN:
                    {
                        // Frame-in ends once no tweener in the completion-open layer is enabled.
                        // An empty layer passes at once.
                        if (IsPlayingTweens(completeOpenTweens)) break;
                        waitTime = 0.0f;
                        seq = SEQ.DISP;
                    }
                    break;
                case SEQ.DISP:
                    {
                        waitTime += delta;
                        // waitTime was reset on entering DISP, so the hold counts from the end of
                        // the frame-in.
                        if (waitTime < dispTime) break;
                        // The open layer is swapped for the close layer before the close tweeners
                        // are replayed.
                        completeOpenRoot.SetActive(false);
                        completeCloseRoot.SetActive(true);
                        PlayTweens(completeCloseTweens);

                        seq = SEQ.CLOSE_COMPLETE;
                    }
                    break;
                case SEQ.CLOSE_COMPLETE:
                    {
                        if (IsPlayingTweens(completeCloseTweens)) break;
                        // With no follow-up popup, the close sound plays, all popups are closed
                        // and the run waits in CLOSE.
                        if (nextOpenfo == null)
                        {
                            Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[3]);
                            Singleton<Evac_PopupWindowManager>.Instance.CloseAll();
                            seq = SEQ.CLOSE;
                        }
                        else
                        {
                            // Both popup slides and the follow-up open layer start in the same
                            // frame.
                            completeMove.Play();
                            nextMove.Play();
                            completeCloseRoot.SetActive(false);
                            nextOpenRoot.SetActive(true);
                            PlayTweens(nextOpenTweens);
                            seq = SEQ.SHIFT_NEXT;
                        }
                    }
                    break;
                case SEQ.SHIFT_NEXT:
                    {
                        if (IsPlayingTweens(nextOpenTweens)) break;
                        waitTime = 0.0f;
                        seq = SEQ.DISP_NEXT;
                    }
                    break;
                case SEQ.DISP_NEXT:
                    {
                        waitTime += delta;
                        // Same hold as DISP, measured from the end of the follow-up's open layer.
                        if (waitTime < dispTime) break;
                        nextOpenRoot.SetActive(false);
                        nextCloseRoot.SetActive(true);
                        PlayTweens(nextCloseTweens);

                        seq = SEQ.CLOSE_NEXT;
                    }
                    break;
                case SEQ.CLOSE_NEXT:
                    {
                        // After the follow-up's close layer finishes, the same close sound and
                        // popup closing run as on the no-follow-up path.
                        if (IsPlayingTweens(nextCloseTweens)) break;
                        Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[3]);
                        Singleton<Evac_PopupWindowManager>.Instance.CloseAll();
                        seq = SEQ.CLOSE;
                    }
                    break;
                case SEQ.CLOSE:
                    {
                        // Waits for the popup manager to report no window before hiding the last
                        // layer and going idle.
                        if (Singleton<Evac_PopupWindowManager>.Instance.isExistWindow) break;
                        nextCloseRoot.SetActive(false);
                        seq = SEQ.NONE;
                    }
                    break;
            }
        }
        //=====================================================
        //
        //		privateメソッド
        //
        //=====================================================
        //---------------------------------------
        private void PlayTweens(UITweener[] tweens)
        {
            // Each tweener is rewound before playing forward, so a repeated run starts from its
            // first frame rather than from where the last run stopped.
            foreach(UITweener tween in tweens)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
        //---------------------------------------
        private bool IsPlayingTweens(UITweener[] tweens)
        {
            // A tweener counts as running while its component is enabled. The scan stops at the
            // first one found, and an empty array returns false.
            bool play = false;
            foreach (UITweener tween in tweens)
            {
                if (tween.enabled)
                {
                    play = true;
                    break;
                }
            }
            return play;
        }
        //==========================================
        enum SEQ
        {
            NONE = 0,
            INIT,
            FRAMEIN,
            LABELIN,
            DISP,
            CLOSE_COMPLETE,
            SHIFT_NEXT,
            DISP_NEXT,
            CLOSE_NEXT,
            CLOSE
        }
    }
}
