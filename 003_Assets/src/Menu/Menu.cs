/*
 * Builds a scrollable column of buttons, one per labelList entry, and fades the screen in over two
 * seconds when the scene starts. Clicking the "Mission0001" or "Launch ScenarioPlayer" button
 * resets the mission data, raises isChangeSceneAdv and starts a two-second black fade-out. Update
 * then checks the fader each frame and requests the ADV scene once IsFadeOut returns false,
 * clearing the flag so the request is made once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// These are not serialized, so Start looks both up by name in the scene; SetupLabelList throws
    /// if ScrollViewContents is not found.
    /// </summary>
    private GameObject uiMenuRoot;
    private GameObject scrollViewContents;

    [SerializeField]
    private GameObject buttonPrefab;
    [SerializeField]
    private List<string> labelList;

    /// <summary>
    /// Set by OnButtonClick and read by Update, which holds the scene change back until the
    /// fade-out has finished.
    /// </summary>
    bool isChangeSceneAdv;

	void Start ()
    {
        if (uiMenuRoot == null)
        {
            uiMenuRoot = GameObject.Find("MenuRoot");
        }

        if (scrollViewContents == null)
        {
            scrollViewContents = GameObject.Find("ScrollViewContents");
        }

        SetupLabelList();

        ScreenFader _fader = Singleton<ScreenFader>.Instance;
        _fader.FadeIn(2F);
    }

	void Update ()
    {
        if (isChangeSceneAdv && !Singleton<ScreenFader>.Instance.IsFadeOut())
        {
            PSY_SceneManager.instance.ChangeScene(PSY_SceneManager.SCENE_ADV, true);
            isChangeSceneAdv = false;
        }
    }

    /// <summary>
    /// ボタンのセットアップ.
    /// </summary>
    void SetupLabelList()
    {
        Transform contents_trans = scrollViewContents.transform;

        // ボタンを生成する.
        foreach (string label in labelList)
        {
            GameObject obj = Instantiate(buttonPrefab) as GameObject;
            Button button = obj.GetComponent<Button>();
            Text[] labels = button.GetComponentsInChildren<Text>(true);
            foreach(Text txt in labels)
            {
                txt.text = label;
            }
            // labels is declared inside the loop, so each closure keeps its own button's Text
            // array; OnButtonClick switches on the text of its first Text, which holds the label.
            button.onClick.AddListener(() => OnButtonClick(labels[0]));
            obj.transform.SetParent(contents_trans);
            obj.transform.localScale = Vector3.one;
        }

        // ScrollViewの高さを合わせる.
        RectTransform contents_rect = contents_trans as RectTransform;
        VerticalLayoutGroup vertical_layout = scrollViewContents.GetComponent<VerticalLayoutGroup>();
        // ボタンの数.
        int button_num = labelList.Count;

        // ボタンのサイズ(1つ分).
        Vector2 button_size = buttonPrefab.GetComponent<RectTransform>().rect.size;
        // ボタン数に合わせた高さを設定する.
        if (button_num > 0)
        {
            // The height is each button's prefab height plus the spacing between neighbours: three
            // buttons 60 high with spacing 10 give 60*3 + 10*2 = 200. With no labels, the size is
            // left unchanged.
            float panel_height = (button_size.y * button_num) + (vertical_layout.spacing * (button_num - 1));
            // パネルの幅.
            float panel_width = (contents_trans.parent.transform  as RectTransform).rect.size.x;
            contents_rect.sizeDelta = new Vector2(panel_width, panel_height);
        }

        vertical_layout.CalculateLayoutInputVertical();
    }

    /// <summary>
    /// ボタンを押したら呼ばれます.
    /// </summary>
    public void OnButtonClick(Text label)
    {
        switch(label.text)
        {
        case "Mission0001":
            Singleton<MissionDataManager>.Instance.Core.Clear();
            Singleton<MissionDataManager>.Instance.Core.InitInGameState();
            Singleton<MissionDataManager>.Instance.Core.SetMissionId("ScenarioSample", string.Empty, 0);
            Singleton<MissionDataManager>.Instance.Core.NextInGameState();
            isChangeSceneAdv = true;
            ScreenFader _fader = Singleton<ScreenFader>.Instance;
            _fader.FadeOut(Color.black, 2F);
            break;
        case "Launch ScenarioPlayer":
            Singleton<MissionDataManager>.Instance.Core.Clear();
            Singleton<MissionDataManager>.Instance.Core.SetMissionId(string.Empty, string.Empty, MissionCoreManager.BATTLE_ID_NONE);
            isChangeSceneAdv = true;
            ScreenFader fader = Singleton<ScreenFader>.Instance;
            fader.FadeOut(Color.black, 2F);
            break;
        }
    }
}
