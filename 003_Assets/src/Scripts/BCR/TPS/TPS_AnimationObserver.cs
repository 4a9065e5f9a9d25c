/*
 * Watches an Animation and, once it stops after having been seen playing, deactivates or destroys
 * its own GameObject or hands it to a callback. Update compares this frame's playing state with
 * the previous frame's, so the action fires once per playback, on the edge from playing to
 * stopped.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_AnimationObserver")]
public class BCR_TPS_AnimationObserver : MonoBehaviour {
	public enum Action {
		Deactive,
		Destroy,
		Callback
	}
	public delegate void Callback(GameObject a_object);

	public Action m_action;
	public Animation m_animation;
	public string m_clipName;
	private Callback m_callback;

	/// <summary>
	/// Playing state from the previous Update; it starts false, so an animation that is never seen
	/// playing triggers nothing.
	/// </summary>
	private bool m_isPlayed;

	public BCR_TPS_AnimationObserver() {
	}
	void Start () {
		if (m_animation == null) {
			m_animation = animation;
		}
	}

	void Update () {
		if (m_animation == null) {
			enabled = false;
			return;
		}

		bool isPlaying = IsPlaying();
		if (!isPlaying && m_isPlayed) {
			switch (m_action) {
					case Action.Deactive:
						this.gameObject.SetActive(false);
						break;
					case Action.Destroy:
						GameObject.Destroy(this.gameObject);
						break;
					case Action.Callback:
						if (m_callback != null) {
							m_callback(this.gameObject);
						}
						break;
					default:
						break;
			}
		}
		m_isPlayed = isPlaying;
	}

	private bool IsPlaying() {
		// With no clip name, any clip playing counts.
		if (string.IsNullOrEmpty(m_clipName)) {
			return m_animation.isPlaying;
		}
		return m_animation.IsPlaying(m_clipName);
	}


	public void SetAction(Action a_action) {
		m_action = a_action;
	}

	public void SetAnimation(Animation a_animation) {
		m_animation = a_animation;
	}

	public void SetClipName(string a_clipName) {
		m_clipName = a_clipName;
	}

	public void SetCallback(Callback a_callback) {
		// Setting a callback also switches the action to Callback; a later SetAction call can
		// switch it away again.
		m_callback = a_callback;
		m_action = Action.Callback;
	}
}
