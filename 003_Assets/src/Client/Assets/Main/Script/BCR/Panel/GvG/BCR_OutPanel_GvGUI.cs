/*
 * Builds a row of clickable skill bars from a skill prefab, splitting nine anchors into random
 * runs of consecutive anchors with one bar spanning each run. Every bar's click calls
 * OpenPopup_SetSkill on m_root.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_OutPanel_GvGUI : MonoBehaviour
{
	[SerializeField] BCR_OutPanel_GvGRoot m_root;
	[SerializeField] GameObject      m_prefab_skill;
	[SerializeField] Transform       m_skill_parent;
	[SerializeField] List<Transform> m_anchor;

	List<GameObject> m_skill_list = new List<GameObject>();

	void Start()
	{
		int l_index = 0;
		int r_index = 0;

		// Each pass starts where the last run ended and picks a random right end from l_index to 8
		// (Random.Range excludes 9). The loop stops once a run ends at anchor 8, for example
		// (0,0), (1,3), (4,8). Needs at least nine anchors.
		while (l_index != 9)
		{
			CreateSkill(l_index, r_index);
			l_index = r_index + 1;
			r_index = Random.Range(l_index, 9);
		}
	}

	void OnEnabled()
	{
	}

	void CreateSkill(int _l_index, int _r_index)
	{
		var l_obj = Instantiate(m_prefab_skill) as GameObject;
		l_obj.transform.parent        = m_skill_parent;
		l_obj.transform.localPosition = Vector3.zero;
		l_obj.transform.localScale    = Vector3.one;

		var l_sprite = l_obj.GetComponent<UISprite>();
		// The bar stretches from the left anchor to the right anchor, with 29 units of extra width
		// on each side.
		l_sprite.leftAnchor .target    = m_anchor[_l_index];
		l_sprite.leftAnchor .absolute  = -29;
		l_sprite.rightAnchor.target    = m_anchor[_r_index];
		l_sprite.rightAnchor.absolute  = 29;
		l_sprite.autoResizeBoxCollider = true;

		var l_button = l_obj.GetComponent<UIButton>();
		l_button.onClick.Add(new EventDelegate(m_root, "OpenPopup_SetSkill"));

		m_skill_list.Add(l_obj);
	}
}
