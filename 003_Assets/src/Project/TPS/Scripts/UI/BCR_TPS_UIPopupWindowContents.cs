/*
 * Holds sheet and message keys, set in the inspector, for a popup's title and button.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UIPopupWindowContents")]
public class BCR_TPS_UIPopupWindowContents : MonoBehaviour {
	public BCR_ParamMessageManager.Sheet m_titleSheet;
	public string m_titleKey;
	public BCR_ParamMessageManager.Sheet m_buttonSheet;
	public string m_buttonKey;
}
