/*
 * Drives the medal page. It fetches the achievement list, prunes saved ids that no longer exist,
 * builds per-category new-count notices and a pool of list rows, and shows one category at a time.
 * Rows are created once, as many as the largest category holds, and UpdateList re-binds or hides
 * them when the category changes. When the page becomes active, CallComplete starts a completion
 * presentation through completeRenew. Update starts the next one each time the previous finishes,
 * moving on to later categories as each runs out. TurnOff writes checked and newly seen medals to
 * save data and clears the new and completion markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameMenu
{
    public class GameMenuMainMedal : GameMenuSecondaryPage
    {
        //--- 定数---
        const int CATEGORY_MAX = 4;
        //--- シリアライズ変数---

        [Header("Prefabs")]
        [SerializeField] private GameObject popupInfo;
        [SerializeField] private GameObject medalListPrefabs;
        [SerializeField] private GameObject noticePrefabs;

        [Header("GameObject")]
        [SerializeField] private UIScrollView scrollView;
        [SerializeField] private UIWidget draggableSpace;
        /// <summary>
        /// Indexed by the category's integer value. UpdateList hides the old entry and shows the
        /// new one.
        /// </summary>
        [SerializeField] private GameObject[] listHeaders = new GameObject[4];
        [SerializeField] private GameMenuMainMedalCompleteRenew completeRenew;
        //--- クラス変数---

        MEDAL_CATEGORY_ID category = MEDAL_CATEGORY_ID.BATTLE;
        /// <summary>
        /// Pool of list rows, sized in Initialize to the largest category and reused for every
        /// category.
        /// </summary>
        List<GameMenuMainMedalList> medalLists = new List<GameMenuMainMedalList>(10);
        /// <summary>
        /// Filled for category ids 1 to 3 by Initialize. Slot 0 is not created there.
        /// </summary>
        GameMenuCommonNotice[] notices = new GameMenuCommonNotice[CATEGORY_MAX];
        /// <summary>
        /// Height of the draggable area as laid out in the scene, used as padding above and below
        /// the rows.
        /// </summary>
        int scrollBlank;
        Transform listRoot;
        ApiProcess apiProcess = new ApiProcess();
        /// <summary>
        /// True while a chain of completion presentations is running. Update polls it.
        /// </summary>
        bool completeEffect;
        /// <summary>
        /// Position within the current category's completed medals. UpdateList resets it to 0
        /// whenever it switches category.
        /// </summary>
        int completeIndex;
        //==========================================

        //=====================================================
        //
        //		public(Unity標準)
        //
        //=====================================================
        public MEDAL_CATEGORY_ID selectedCategory { get { return category; } }
        //---------------------------------------
        // 初期化
        //---------------------------------------
        public override IEnumerator Initialize()
        {
            // The ReceiveMedals indicator shows while loading and is cleared both on the error
            // exit and at the end.
            Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("ReceiveMedals", true, 0.4f);

            // 実績リスト API 発行
            Singleton<CommunicationManager>.Instance.Send.AchievementListProcess();
            // Waits for the achievement list request. On error no rows are built, so later
            // UpdateList calls return at once.
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.ACHIEVEMENT_LIST_PROCESS, null));
            if (apiProcess.isError)
            {
                Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("ReceiveMedals", false, 0.4f);
                yield break;
            }

            List<CategoryMedal> allCategoryMedals = Singleton<MedalDataManager>.Instance.AllMedalData;
            if (allCategoryMedals != null)
            {
                // 一致するachIDが無いならセーブの中身を消す
                // （ユーザーが実績取得状況を確認している間にMaster更新が来た時、その辺の調整）
                SaveDataMedal save = Singleton<GlobalDataManager>.Instance.medalData;
                // Each saved id is checked against all categories, and any id missing from the
                // fetched data is removed.
                for (int i = 0; i < save.ids.Count; ++i)
                {
                    bool isContains = false;
                    foreach (CategoryMedal categoryMedal in allCategoryMedals)
                    {

                        if (categoryMedal.MedalList.Count == 0) continue;
                        // 同一achId持った実績があるか
                        if (categoryMedal.MedalList.Find(medal => medal.AchId == save.ids[i]) != null)
                        {
                            isContains = true;
                            break;
                        }
                    }
                    if (isContains == false)
                    {
                        save.Remove(save.ids[i]);
                        // Stepping i back makes the loop look at the same index again after the
                        // removal.
                        i--;
                    }
                }

                yield return null;
            }

            scrollBlank = draggableSpace.height;
            listRoot = scrollView.transform;

            GameObject go = null;
            int listMax = 0;
            // Builds the presentation layers here, so completeRenew's Play and Update can use them
            // later.
            completeRenew.Initialize();

            // リスト枠生成
            for (int i = 1; i < CATEGORY_MAX; ++i)
            {
                // Notices are laid out 188 units apart from x = -130: category 1 at -130, category
                // 2 at 58 and category 3 at 246.
                go = Instantiate(noticePrefabs) as GameObject;
                notices[i] = go.GetComponent<GameMenuCommonNotice>();
                notices[i].SetParent(this.cachedTransform);
                notices[i].localPosition = new Vector3(-130.0f + 188.0f * (i - 1), 450.0f, 0.0f);

                // 実績新規取得数を設定
                CategoryMedal categoryMedal = Singleton<MedalDataManager>.Instance.GetCategoryMedal(i);
                // A missing category shows a count of zero and does not count toward listMax.
                if (categoryMedal == null)
                {
                    notices[i].SetParam(0, false, string.Empty);
                    continue;
                }
                int medalListSize = categoryMedal.MedalList.Count;
                int newMedalCount = 0;
                for (int j = 0; j < medalListSize; ++j)
                {
                    // The new count is the number of medals not yet marked checked.
                    if (!categoryMedal.MedalList[j].IsChecked) ++newMedalCount;
                }
                notices[i].SetParam(newMedalCount, false, string.Empty);
                notices[i].StopLight();
                // listMax ends as the largest medal count among categories 1 to 3, which is the
                // number of rows the pool needs.
                listMax = Mathf.Max(listMax, categoryMedal.MedalList.Count);
            }

            // 実績リスト表示枠生成
            float startY = draggableSpace.cachedTransform.localPosition.y - scrollBlank;
            for (int i = 0; i < listMax; ++i)
            {
                go = Instantiate(medalListPrefabs) as GameObject;
                GameMenuMainMedalList list = go.GetComponent<GameMenuMainMedalList>();
                list.SetParent(listRoot);
                // Rows are 95 units apart and centred in their slots, so row 0 sits at startY -
                // 47.5 and row 1 at startY - 142.5.
                list.localPosition = new Vector3(0.0f, startY - 95.0f * (i + 0.5f), 0.0f);
                list.localScale = Vector3.one;
                medalLists.Add(list);
                // A frame is yielded after every fifth row, spreading the creation of a long list
                // over several frames.
                if ((i + 1) % 5 == 0) yield return null;
            }

            UpdateList(MEDAL_CATEGORY_ID.BATTLE);

            Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("ReceiveMedals", false, 0.4f);
        }
        //---------------------------------------
        // 終了
        //---------------------------------------
        public override void TurnOff()
        {
            // 実績カテゴリスタートライトの停止
            for (int i = 1; i < CATEGORY_MAX; ++i)
            {
                notices[i].StopLight();
            }
            // 開閉エフェクトの停止
            for (int i = 0, max = medalLists.Count; i < max; ++i)
            {
                medalLists[i].StopAnimation();
            }

            // 実績更新
            SaveDataMedal save = Singleton<GlobalDataManager>.Instance.medalData;
            bool isUpdate = false;

            // Category ids 1 to 3 are walked, matching the notices.
            for (int categoryId = 1; categoryId < CATEGORY_MAX; ++categoryId)
            {
                CategoryMedal categoryMedal = Singleton<MedalDataManager>.Instance.GetCategoryMedal(categoryId);
                if (categoryMedal == null) continue;

                List<Medal> medalList = categoryMedal.MedalList;
                // チェックされているか、セーブに登録されていないデータを登録
                for (int i = 0, max = medalList.Count; i < max; ++i)
                {
                    // A medal that is checked in the data but not in the save gets marked.
                    // Otherwise, any medal the save does not yet contain is added. isUpdate
                    // records a change, so the save is written only when needed.
                    if (medalList[i].IsChecked && (save.IsChecked(medalList[i].AchId) == false))
                    {
                        save.Check(medalList[i].AchId);
                        isUpdate = true;
                    }
                    else if (save.IsContain(medalList[i].AchId) == false)
                    {
                        save.Add(medalList[i].AchId);
                        isUpdate = true;
                    }
                }
            }
            // 初回フラグの切替
            if (save.first)
            {
                save.first = false;
                isUpdate = true;
            }

            // NEW/COMPL マークの削除
            Singleton<MedalDataManager>.Instance.AllNewMedalData.Clear();
            Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Clear();

            prevPage.Refresh(1);

            if (isUpdate)
            {
                Singleton<PlayerDataManager>.Instance.SaveSerializeData(save);
            }
        }
        //---------------------------------------
        // 追加処理
        //---------------------------------------
        public override void ActiveCallbackAddProcess()
        {
            // 実績カテゴリスタートライトの再生
            for (int i = 1; i < CATEGORY_MAX; ++i)
            {
                notices[i].PlayLight();
            }
            // 開閉エフェクトの再生
            for (int i = 0, max = medalLists.Count; i < max; ++i)
            {
                medalLists[i].StartAnimation();
            }

            // コンプリート演出再生
            completeEffect = CallComplete();
            Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("COMPLETE MEDAL", completeEffect);

            if (completeEffect == false) GameMenuTutorialManager.StartTutorial(TutorialType.MEDAL);
        }

        private void Update()
        {
            // Each time the running presentation finishes, the next completed medal is started.
            // When none is left, the collider is released, the scroll panel springs to y -311 and
            // the tutorial starts.
            if (completeEffect)
            {
                if (completeRenew.isPlaying == false)
                {
                    // コンプリート実績演出再生
                    completeEffect = CallComplete();

                    Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("COMPLETE MEDAL", completeEffect);
                    if (completeEffect == false)
                    {
                        SpringPanel.Begin(scrollView.panel.cachedGameObject, new Vector3(0.0f, -311.0f, 0.0f), 13.0f);
                        GameMenuTutorialManager.StartTutorial(TutorialType.MEDAL);
                    }
                }
            }
        }
        //=====================================================
        //
        //		publicメソッド
        //
        //=====================================================
        //---------------------------------------
        //!  ボタン押下
        //! @param	buttonName	押下されたボタン名
        //---------------------------------------
        public void PushButton(string buttonName)
        {
            // This local shadows the field. An unknown button name falls back to BATTLE.
            MEDAL_CATEGORY_ID category = MEDAL_CATEGORY_ID.BATTLE;
            switch (buttonName)
            {
                case "ButtonToBattle":
                    category = MEDAL_CATEGORY_ID.BATTLE;
                    break;
                case "ButtonToMission":
                    category = MEDAL_CATEGORY_ID.MISSION;
                    break;
                case "ButtonToEvent":
                    category = MEDAL_CATEGORY_ID.EVENT;
                    break;
            }

            UpdateList(category);
        }
        //---------------------------------------
        //!  実績情報ポップアップ表示
        //! @param	medal	対象実績
        //! @param	completeInfo	コンプリート演出での表示
        //---------------------------------------
        public GameMenuMainPopupWindowMedalInfo CallMedalInfo(Medal medal, bool completeInfo = false, Evac_PopupWindowManager.CloseCallback onClose = null)
        {
            Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
            // The popup is built from the popupInfo prefab, with onClose passed through to the
            // popup manager.
            GameMenuMainPopupWindowMedalInfo info = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(popupInfo, null, onClose) as GameMenuMainPopupWindowMedalInfo;
            // Initialized with the page's current category, not one derived from the medal.
            info.Initialize(selectedCategory, medal, completeInfo);
            // Opening a medal normally lowers the current category's new-medal badge by one, so a
            // badge of 3 becomes 2. Completion popups leave the badge unchanged.
            if (completeInfo == false)
            {
                int newCount =  notices[(int)category].param - 1;
                notices[(int)category].SetParam(newCount, false, string.Empty);
            }
            return info;
        }
        //=====================================================
        //
        //		privateメソッド
        //
        //=====================================================
        //---------------------------------------
        //! リスト内容更新
        //! @param	categoryId	実績リストカテゴリー
        //---------------------------------------
        private void UpdateList(MEDAL_CATEGORY_ID categoryId)
        {
            // If no rows have been built, for example after an API error in Initialize, nothing
            // changes, including category.
            if (medalLists.Count == 0) return;

            // The previous category's header is hidden before category is overwritten.
            listHeaders[(int)category].SetActive(false);
            category = categoryId;
            completeIndex = 0;
            listHeaders[(int)category].SetActive(true);
            scrollView.verticalScrollBar.value = 0.0f;

            CategoryMedal categoryMedal = Singleton<MedalDataManager>.Instance.GetCategoryMedal((int)category);
            int listSize = medalLists.Count;
            int medalListSize = categoryMedal != null ? categoryMedal.MedalList.Count : 0;
            // Scrollable height is 95 per medal plus the padding at both ends. For example, 10
            // medals with scrollBlank 100 gives 1150.
            draggableSpace.SetDimensions(draggableSpace.width, 95 * medalListSize + scrollBlank * 2);

            // 各リスト生成
            for (int i = 0; i < listSize; ++i)
            {
                // Rows beyond the category's medal count are deactivated, not destroyed, so a
                // larger category can reuse them.
                if (i < medalListSize)
                {
                    GameMenuMainMedalList list = medalLists[i];
                    list.goActive = true;
                    list.Initialize(this, categoryMedal.MedalList[i]);
                }
                else
                {
                    medalLists[i].goActive = false;
                }
            }

            scrollView.UpdateScrollbars();
            scrollView.verticalScrollBar.ForceUpdate();
            // The scroll bar's foreground is hidden when the content fits without vertical
            // scrolling.
            scrollView.verticalScrollBar.foregroundWidget.alpha = scrollView.shouldMoveVertically ? 1.0f : 0.0f;
        }
        //---------------------------------------
        //! コンプリート実績表示
        //---------------------------------------
        private bool CallComplete()
        {
            bool completeEffect = false;

            // Looks for completed medals in the category now shown. completeIndex says how many of
            // them have already been presented.
            CategoryMedal completeCategory = Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Find(cm => cm.CategoryId == (int)category);
            if ((completeCategory != null) && (completeIndex < completeCategory.MedalList.Count))
            {
                // 現在のカテゴリーにコンプリート実績があった時
                completeRenew.Play(CallMedalInfo, completeCategory, completeCategory.MedalList[completeIndex]);
                completeIndex++;
                completeEffect = true;
            }
            else
            {
                // 別カテゴリーで再帰呼出し
                int nextCategoryId = (int)category;
                // Later category ids are tried in order, wrapping modulo 4, skipping 0 and
                // stopping on reaching 1. From category 1 it checks 2 and 3. From 2 it checks 3.
                // From 3 it checks none.
                for (int i = 1; i < CATEGORY_MAX; ++i)
                {
                    nextCategoryId = ((int)category + i) % CATEGORY_MAX;
                    if (nextCategoryId == 1) break; // 一周したなら終了
                    if (nextCategoryId == 0) continue;
                    completeCategory = Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Find(cm => cm.CategoryId == nextCategoryId);
                    if ((completeCategory != null) && completeCategory.MedalList.Count > 0)
                    {
                        // Switching the list resets completeIndex to 0, and the recursive call
                        // then presents that category's first completed medal.
                        UpdateList((MEDAL_CATEGORY_ID)nextCategoryId);
                        completeEffect = CallComplete();
                        break;
                    }
                }
            }

            // When nothing was started, the list returns to BATTLE, which also resets
            // completeIndex.
            if (completeEffect == false)
            {
                if (category != MEDAL_CATEGORY_ID.BATTLE)
                {
                    // 戦闘を基準にする
                    UpdateList(MEDAL_CATEGORY_ID.BATTLE);
                }
            }
            return completeEffect;
        }
        //---------------------------------------
        //! 対象実績の表示位置へ
        //---------------------------------------
        private void CenterOnList(Transform target)
        {
            Vector3[] corners = scrollView.panel.worldCorners;
            // worldCorners[0] and [2] are opposite corners, so their midpoint is the panel's
            // centre in world space.
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;

            Transform panelTrans = scrollView.panel.cachedTransform;
            Vector3 targetCenter = panelTrans.InverseTransformPoint(target.position);
            Vector3 baseCenter = panelTrans.InverseTransformPoint(panelCenter);

            // Only the vertical offset is kept, so the spring moves the list up or down until the
            // target is level with the panel centre.
            Vector3 distance = targetCenter - baseCenter;
            distance.x = 0.0f;
            distance.z = 0.0f;

            SpringPanel.Begin(scrollView.panel.cachedGameObject, panelTrans.localPosition - distance, 13.0f);
        }
    }

}
