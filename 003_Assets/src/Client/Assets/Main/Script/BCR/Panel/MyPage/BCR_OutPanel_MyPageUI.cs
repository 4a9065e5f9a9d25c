/*
 * Fills the banner grid with five banners placed off-screen to the left, then rotates them in
 * pairs. The front banner slides out to the left while the next one slides in from the right. Each
 * finished slide-out calls SetBannerTween again, and the list is rotated on each call so the next
 * pair takes its turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_OutPanel_MyPageUI : MonoBehaviour
{
    [SerializeField] BCR_OutPanel_MyPageRoot m_root;
    [SerializeField] GameObject m_prefab_banner;
    [SerializeField] GameObject m_prefab_activity;
    [SerializeField] Transform m_grid_banner;
    [SerializeField] Transform m_grid_activity;

	List<GameObject> m_list_banner = new List<GameObject>();

	void Start()
	{
		for (int i=0; i<5; i++)
		{
			CreateBanner();
		}

		SetBannerTween();
	}

	void CreateActivity()
	{
		var l_obj = Instantiate(m_prefab_activity) as GameObject;
		l_obj.transform.parent        = m_grid_activity;
		l_obj.transform.localPosition = Vector3.zero;
		l_obj.transform.localScale    = Vector3.one;
	}

	void CreateBanner()
	{
		var l_obj = Instantiate(m_prefab_banner) as GameObject;
		l_obj.transform.parent        = m_grid_banner;
		l_obj.transform.localPosition = new Vector3(-Screen.width, 0, 0);
		l_obj.transform.localScale    = Vector3.one;

		m_list_banner.Add(l_obj);
	}

	void SetBannerTween()
	{
		// With fewer than two banners there is no pair to swap, so no tween is started and the
		// rotation never begins.
		if ((m_list_banner.Count) < 2) { return; }

		// The one-shot delegate fires once at the end of this slide-out and starts the next cycle,
		// which then adds its own fresh delegate.
		var l_delegate = new EventDelegate(SetBannerTween);
		l_delegate.oneShot = true;

		var l_tween = SetBannerTween(m_list_banner[0]);
		m_list_banner[0].transform.localPosition = Vector3.zero;
		l_tween.from   = Vector3.zero;
		l_tween.to     = new Vector3(-640, 0, 0);
		l_tween.AddOnFinished(l_delegate);

		l_tween = SetBannerTween(m_list_banner[1]);
		l_tween.from   = new Vector3(640, 0, 0);
		l_tween.to     = Vector3.zero;

		// Moving the front banner to the back turns [A,B,C,D,E] into [B,C,D,E,A], so the next
		// cycle slides B out and C in.
		var l_banner = m_list_banner[0];
		m_list_banner.RemoveAt(0);
		m_list_banner.Add(l_banner);
	}

	/// <summary>
	/// Begin's target of zero is only a placeholder, because callers overwrite from and to. This
	/// sets a 0.8 s ease-in-out slide after a 7.5 s wait.
	/// </summary>
	TweenPosition SetBannerTween(GameObject _object)
	{
		var l_tween = TweenPosition.Begin(_object, 0.8f, Vector3.zero);
		l_tween.duration = 0.8f;
		l_tween.delay    = 7.5f;
		l_tween.method   = UITweener.Method.EaseInOut;

		return l_tween;
	}
}
