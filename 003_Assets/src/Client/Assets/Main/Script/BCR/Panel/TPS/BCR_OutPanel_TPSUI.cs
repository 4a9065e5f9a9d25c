/*
 * Places one arms prefab under each configured anchor when the panel starts. Each one is zeroed to
 * its anchor's local origin at unit scale and wired to open the equipment popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_OutPanel_TPSUI : MonoBehaviour
{
	[SerializeField] BCR_OutPanel_TPSRoot m_root;
	[SerializeField] GameObject m_prefab_arms;
	[SerializeField] List<Transform> m_anchor_list;

	void Start()
	{
		m_anchor_list.ForEach(tmp => 
			{
				CreateArms(tmp);
			}
		);
	}

	void CreateArms(Transform tmp)
	{
		var l_obj = Instantiate(m_prefab_arms) as GameObject;
		l_obj.transform.parent        = tmp;
		l_obj.transform.localPosition = Vector3.zero;
		l_obj.transform.localScale    = Vector3.one;

		var l_button = l_obj.GetComponent<UIButton>();
		// The method is bound by name through the NGUI EventDelegate, so renaming
		// OpenPopup_SetEquipment on the root breaks this link silently.
		l_button.onClick.Add(new EventDelegate(m_root, "OpenPopup_SetEquipment"));
	}
}
