/*
 * Runs a one-shot medal-completion presentation as a per-frame state machine. Play opens a
 * completion popup through the owning medal page. If the medal names a follow-up achievement that
 * can be found, Play also opens a second popup placed off to the right. Update then steps through
 * frame-in, label-in, a two-second hold, label-out and frame-out, and slides both popups left
 * together when a follow-up exists. The run ends by closing every popup and waiting until none
 * remain, so isPlaying stays true until the popup manager reports no windows.
 */
using UnityEngine;

namespace GameMenu
{
    public class GameMenuMainMedalComplete : CynoLor.FBehaviour
    {
        /// <summary>
        /// Frame tweens play forward in Play and in reverse on the way out. Only tweens[0] is
        /// polled for completion, so it sets the pace for the whole frame.
        /// </summary>
        [SerializeField] CynoLor.FTween[] tweens;
        [SerializeField] CynoLor.FTween labelTween;
        int tweenLength;
        /// <summary>
        /// Current step. NONE means idle, which is what isPlaying reports.
        /// </summary>
        SEQ seq = SEQ.NONE;
        float waitTime = 0.0f;
        
        GameMenuMainMedal master = null;
        Medal medal = null;
        GameMenuMainPopupWindowMedalInfo completeInfo = null;
        GameMenuMainPopupWindowMedalInfo nextInfo = null;
        CynoLor.FTweenPosition completeMove = null;
        CynoLor.FTweenPosition nextMove = null;
        

        //=====================================================
        //
        //		public(Unity標準)
        //
        //=====================================================
        public bool isPlaying { get { return (seq != SEQ.NONE); } }
        //---------------------------------------
        public void Play(GameMenuMainMedal master, CategoryMedal completeCategory, Medal medal)
        {
            // A null category or medal leaves the component idle with nothing opened.
            if (completeCategory == null) return;
            if (medal == null) return;

            goActive = true;
            seq = SEQ.FRAMEIN;

            this.master = master;
            this.medal = medal;
            tweenLength = tweens.Length;
            for (int i = 0; i < tweenLength; ++i) tweens[i].Play(CynoLor.FTWEENSTYLE.FORWARD);
            // Passing true opens the popup in its completion form, which in CallMedalInfo also
            // leaves the category's new-medal badge unchanged.
            completeInfo = this.master.CallMedalInfo(this.medal, true);
            // A position tween is added to the popup object. It moves the popup 640 units left
            // over 0.2 s once the hold ends.
            completeMove = completeInfo.cachedGameObject.AddComponent<CynoLor.FTweenPosition>();
            completeMove.tweenType = CynoLor.FTWEENTYPE.EASEOUT_QUAD;
            completeMove.duration = 0.2f;
            completeMove.from = Vector3.zero;
            completeMove.to = new Vector3(-640.0f, 0.0f, 0.0f);
            nextInfo = null;
            nextMove = null;
            // A NextAchId of zero or less means there is no follow-up. nextInfo then stays null,
            // and the sequence closes after the hold instead of sliding.
            if (medal.NextAchId > 0)
            {
                // The follow-up is first looked up in the master category data under the same
                // category id.
                CategoryMedal temp = Singleton<MedalDataManager>.Instance.GetCategoryMedal(completeCategory.CategoryId);
                Medal nextLevel = temp != null ? temp.GetMedal(medal.NextAchId) : null;
                // 次の実績が見つからない場合、コンプリートしたカテゴリからも探す
                if (nextLevel == null) nextLevel = completeCategory.GetMedal(medal.NextAchId);

                if (nextLevel != null)
                {
                    nextInfo = this.master.CallMedalInfo(nextLevel, true);
                    // The follow-up starts at +640, so when it plays together with completeMove it
                    // slides into the centre as the completed popup slides out.
                    nextInfo.transform.localPosition = new Vector3(640.0f, 0.0f, 0.0f);
                    nextMove = nextInfo.cachedGameObject.AddComponent<CynoLor.FTweenPosition>();
                    nextMove.tweenType = CynoLor.FTWEENTYPE.EASEOUT_QUAD;
                    nextMove.duration = 0.2f;
                    nextMove.from = new Vector3(640.0f, 0.0f, 0.0f);
                    nextMove.to = Vector3.zero;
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
            switch(seq)
            {
                case SEQ.FRAMEIN:
                    // Waits until the first frame tween finishes before bringing the label in.
                    if (tweens[0].isPlaying) break;
                    labelTween.Play(CynoLor.FTWEENSTYLE.FORWARD);
                    seq = SEQ.LABELIN;
                    break;
                case SEQ.LABELIN:
                    if (labelTween.isPlaying) break;
                    waitTime = 0.0f;
                    seq = SEQ.DISP;
                    break;
                case SEQ.DISP:
                    // DISP holds for 2 s of accumulated frame time, which is about 120 frames at
                    // 60 fps.
                    waitTime += delta;
                    if (waitTime < 2.0f) break;
                    labelTween.Play(CynoLor.FTWEENSTYLE.REVERSE);
                    // With no follow-up, the close sound plays and all popups close at once.
                    // Otherwise the two popups slide, and closing waits for the NEXT step.
                    if (nextInfo == null)
                    {
                        Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[3]);
                        Singleton<Evac_PopupWindowManager>.Instance.CloseAll();
                    }
                    else
                    {
                        completeMove.Play();
                        nextMove.Play();
                    }
                    seq = SEQ.LABELOUT;
                    break;
                case SEQ.LABELOUT:
                    if (labelTween.isPlaying) break;
                    for (int i = 0; i < tweenLength; ++i) tweens[i].Play(CynoLor.FTWEENSTYLE.REVERSE);
                    seq = SEQ.FRAMEOUT;
                    break;
                case SEQ.FRAMEOUT:
                    if (tweens[0].isPlaying) break;
                    // After the frame is gone, a follow-up popup gets another 2 s on screen before
                    // everything is closed.
                    if (nextInfo == null)
                    {
                        seq = SEQ.CLOSE;
                    }
                    else
                    {
                        waitTime = 0.0f;
                        seq = SEQ.NEXT;
                    }
                    break;
                case SEQ.NEXT:
                    waitTime += delta;
                    if (waitTime < 2.0f) break;
                    Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[3]);
                    Singleton<Evac_PopupWindowManager>.Instance.CloseAll();
                    seq = SEQ.CLOSE;
                    break;
                case SEQ.CLOSE:
                    // Stays in CLOSE until the popup manager has no open window left, then goes
                    // idle.
                    if (Singleton<Evac_PopupWindowManager>.Instance.isExistWindow) break;
                    seq = SEQ.NONE;
                    break;
            }
        }

        //==========================================
        enum SEQ
        {
            NONE = 0,
            FRAMEIN,
            LABELIN,
            DISP,
            LABELOUT,
            FRAMEOUT,
            NEXT,
            CLOSE
        }
    }
}
