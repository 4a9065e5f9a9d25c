/*
 * Places reward icons along a progress gauge and pops each one up as the score passes its
 * threshold. Setup takes the reward list, creates one icon per entry and uses the last reward's
 * score as the gauge's full value. StartInGameMode or StartResultMode then picks the parent, gauge
 * and layer and calls Reset. UpdateScore fills the active gauge and plays the icon of each newly
 * reached reward in list order, so Setup must run first and the list is expected to be sorted by
 * score.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UIReward")]
public class BCR_TPS_UIReward : MonoBehaviour {
	public OBMEREX_UVFrameAnimation m_rewardIconAsset;

	public GameObject m_inGameRoot;
	public OBMEREX_MeshModifier m_inGameGauge;
	public int m_inGameGaugeWidth;

	public GameObject m_resultRoot;
	public OBMEREX_MeshModifier m_resultGauge;
	public int m_resultGaugeWidth;


	System.Collections.Generic.List<BCR_TPS_Reward> m_rewardList;

	OBMEREX_UVFrameAnimation[] m_rewardIconArray;
	int m_rewardMaxScore;
	int m_rewardPopupCnt;

	OBMEREX_MeshModifier m_activeGauge;

	void Start() {
	
	}
	
	void Update() {
	}

	public void Setup(System.Collections.Generic.List<BCR_TPS_Reward> a_rewardList) {
		m_rewardList = a_rewardList;
		if (m_rewardList.Count > 0) {
			// Max with 1 keeps the later divisions away from zero; with an empty list the value
			// stays 0, but no loop then divides by it.
			m_rewardMaxScore = Mathf.Max(m_rewardList[m_rewardList.Count - 1].score, 1);
		}

		m_rewardIconArray = new OBMEREX_UVFrameAnimation[m_rewardList.Count];
		for (int i = 0; i < m_rewardIconArray.Length; i++) {
			GameObject go = Instantiate(m_rewardIconAsset.gameObject) as GameObject;
			m_rewardIconArray[i] = go.GetComponent<OBMEREX_UVFrameAnimation>();

			OBMEREX_UVFrameAnimation iconAnimation = m_rewardIconArray[i];
			iconAnimation.transform.SetParentKeepLocalTransform(transform);

			// Frame 1 is used when rare is 0, otherwise frame 0; the same choice recurs in
			// UpdateScore.
			int frame = (m_rewardList[i].rare == 0) ? 1 : 0;
			m_rewardIconArray[i].SetFrame(frame);
		}
	}

	public void StartInGameMode(Transform a_root) {
		transform.SetParentKeepLocalTransform(a_root);
		m_resultRoot.SetActive(false);
		m_inGameRoot.SetActive(true);

		m_activeGauge = m_inGameGauge;

		Reset(LayerMask.NameToLayer("UI"), m_inGameGaugeWidth);
	}

	public void StartResultMode(Transform a_root) {
		transform.SetParentKeepLocalTransform(a_root);
		m_inGameRoot.SetActive(false);
		m_resultRoot.SetActive(true);

		m_activeGauge = m_resultGauge;

		Reset(LayerMask.NameToLayer("BD_Result"), m_resultGaugeWidth);
	}

	void Reset(int a_layer, int a_gaugeWidth) {
		for (int i = 0; i < m_rewardIconArray.Length; i++) {
			// Example: gauge width 200, reward score 500 and max score 1000 give 12 + 100 = 112.
			float posX = 12 + (float)a_gaugeWidth * m_rewardList[i].score / m_rewardMaxScore;
			m_rewardIconArray[i].transform.localPosition = new Vector3(posX, 7, -5);
			int frame = (m_rewardList[i].rare == 0) ? 3 : 2;
			m_rewardIconArray[i].SetFrame(frame);
		}

		// Covers the icons created in Setup as well, since they were made children of this
		// transform.
		SetLayerRecursively(transform, a_layer);

		// The gauge is emptied and the popup counter reset, so every icon can pop again in the new
		// mode.
		m_activeGauge.SetScale(new Vector3(0, 1, 1));
		m_rewardPopupCnt = 0;
	}

	void SetLayerRecursively(Transform a_node, int a_layer) {
		a_node.gameObject.layer = a_layer;
		foreach (Transform childNode in a_node) {
			SetLayerRecursively(childNode, a_layer);
		}
	}

	public void UpdateScore(float a_score) {
		// One call can pop several rewards; a score that jumps past two thresholds plays both
		// icons in turn.
		while (m_rewardPopupCnt < m_rewardList.Count) {
			float rate = Mathf.Clamp01(a_score / m_rewardMaxScore);
			m_activeGauge.SetScale(new Vector3(rate, 1, 1));

			var reward = m_rewardList[m_rewardPopupCnt];
			// The score is truncated before the comparison, so 99.9 does not reach a threshold of
			// 100.
			if ((int)a_score < reward.score) {
				break;
			}

			m_rewardIconArray[m_rewardPopupCnt].animation.Rewind();
			m_rewardIconArray[m_rewardPopupCnt].animation.Play();

			int frame = (m_rewardList[m_rewardPopupCnt].rare == 0) ? 1 : 0;
			m_rewardIconArray[m_rewardPopupCnt].SetFrame(frame);

			m_rewardPopupCnt++;
		}
	}
}
