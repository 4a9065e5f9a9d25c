/*
 * Shows one bonus icon panel that animates in, stays for a set time, animates out and then hides
 * itself. Awake creates the icon as a child from the asset. Play sets the icon type and starts
 * either at once or after a delay, and Update steps Delay → In → Stay → Out → Idle, leaving In and
 * Out only when the animation has stopped. Timers use BCR_TPS_Time.GetRealDeltaTime. Callers poll
 * IsEnd and CanCancel, and Initialize stops the animation and hides the panel.
 */
using UnityEngine;

public class BCR_TPS_UIPlayBonusNotice : MonoBehaviour {
	public BCR_TPS_UIBonusIcon m_bonusIconAsset;

	State m_state;
	float m_displayTimer;
	float m_delayTimer;

	BCR_TPS_UIBonusIcon m_bonusIcon;
	BCR_TPS_Animation m_animation;

	void Awake() {
		// The instance is reparented with its local transform reset, so it sits exactly at this
		// object's origin.
		GameObject go = Instantiate(m_bonusIconAsset.gameObject) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;

		m_bonusIcon = go.GetComponent<BCR_TPS_UIBonusIcon>();
		m_animation = go.GetComponent<BCR_TPS_Animation>();

		m_state = State.Idle;
	}

	void Start() {
	
	}
	
	void Update() {
		switch (m_state) {
			// When the delay reaches zero, In shows the icon and starts the in animation.
			case State.Delay:
				m_delayTimer -= BCR_TPS_Time.GetRealDeltaTime();
				if (m_delayTimer <= 0) {
					In();
				}
				break;

			case State.In:
				if (!m_animation.isPlaying) {
					m_state = State.Stay;
				}
				break;

			case State.Stay:
				// The display time starts only after the in animation has ended, so the panel is
				// visible for the in clip, then a_displayTime, then the out clip.
				m_displayTimer -= BCR_TPS_Time.GetRealDeltaTime();
				if (m_displayTimer <= 0) {
					m_animation.Play("anim_UI_KillPanel_Out");
					m_state = State.Out;
				}
				break;

			case State.Out:
				if (!m_animation.isPlaying) {
					gameObject.SetActive(false);
					m_state = State.Idle;
				}
				break;
		}
	}

	public void Play(BCR_TPS_UIBonusIcon.BonusType a_iconType, float a_displayTime) {
		gameObject.SetActive(true);
		m_bonusIcon.SetBonusType(a_iconType);
		m_displayTimer = a_displayTime;
		In();
	}

	/// <summary>
	/// Indexed by the integer value of BCR_TPS_ClearBonus, so that enum's order must match this
	/// list; a value outside 0 to 13 throws IndexOutOfRangeException.
	/// </summary>
	static readonly BCR_TPS_UIBonusIcon.BonusType[] ClearBonusToIconType = new BCR_TPS_UIBonusIcon.BonusType[] {
		BCR_TPS_UIBonusIcon.BonusType.HandGunMaster,
		BCR_TPS_UIBonusIcon.BonusType.AssaultRifleMaster,
		BCR_TPS_UIBonusIcon.BonusType.MachineGunMaster,
		BCR_TPS_UIBonusIcon.BonusType.SubMachineGunMaster,
		BCR_TPS_UIBonusIcon.BonusType.SniperRifleMaster,
		BCR_TPS_UIBonusIcon.BonusType.ShotGunMaster,
		BCR_TPS_UIBonusIcon.BonusType.RocketLauncherMaster,
		BCR_TPS_UIBonusIcon.BonusType.GrenadeMaster,
		BCR_TPS_UIBonusIcon.BonusType.NoDamageClear,
		BCR_TPS_UIBonusIcon.BonusType.SkullFullComplete,
		BCR_TPS_UIBonusIcon.BonusType.DemolitionMan,
		BCR_TPS_UIBonusIcon.BonusType.Terminator,
		BCR_TPS_UIBonusIcon.BonusType.ComboMaster,
		BCR_TPS_UIBonusIcon.BonusType.Assassin
	};

	public void Play(BCR_TPS_ClearBonus a_clearBonus, float a_displayTime) {
		Play(ClearBonusToIconType[(int)a_clearBonus], a_displayTime);
	}

	public void Play(BCR_TPS_UIBonusIcon.BonusType a_iconType, float a_displayTime, float a_delay) {
		gameObject.SetActive(true);
		m_bonusIcon.SetBonusType(a_iconType);
		// The icon stays hidden during the delay, and In shows it again.
		m_bonusIcon.gameObject.SetActive(false);
		m_displayTimer = a_displayTime;
		m_delayTimer = a_delay;
		m_state = State.Delay;
	}

	public void Play(BCR_TPS_ClearBonus a_clearBonus, float a_displayTime, float a_delay) {
		Play(ClearBonusToIconType[(int)a_clearBonus], a_displayTime, a_delay);
	}

	void In() {
		m_bonusIcon.gameObject.SetActive(true);
		m_animation.Play("anim_UI_KillPanel_In");
		m_state = State.In;
	}

	public bool IsEnd() {
		return (m_state == State.Idle);
	}

	/// <summary>
	/// Returns false only while the in animation is playing.
	/// </summary>
	public bool CanCancel() {
		return (m_state != State.In);
	}

	public void Initialize() {
		m_state = State.Idle;
		// Stops the animation in any state, so a notice can be cut off mid-sequence.
		m_animation.Stop();
		gameObject.SetActive(false);
	}

	enum State {
		Idle,
		Delay,
		In,
		Stay,
		Out
	}
}
