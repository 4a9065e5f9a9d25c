/*
 * Scene geometry registered with BCR_TPS_Manager as a Background target, with flags for ground and
 * bullet penetration. Start disables the component if no manager exists, and the empty Update
 * replaces the base class's per-frame work.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_Background")]
public class BCR_TPS_Background : BCR_TPS_Target {
	[SerializeField] private bool m_isGround = true;
	[SerializeField] private bool m_isPenetration = false;

	private BCR_TPS_Manager m_manager;
	
	public BCR_TPS_Background() {
	}
	void Awake () {
		
	}
	
	protected override void Start () {
		base.Start();
		m_manager = BCR_TPS_Manager.Instance;
		if (m_manager == null) {
			enabled = false;
			return;
		}

		m_manager.EntryTarget(this);
	}
	
	protected override void Update () {
	}


	public override BCR_TPS_Target.Attribute GetAttribute() {
		return BCR_TPS_Target.Attribute.Background;
	}

	public override bool OnDamageGunshotDuelTarget(BCR_TPS_Target.GunshotDamageInfo a_info) {
		// Returns the penetration flag unchanged, whatever the damage info holds.
		return m_isPenetration;
	}

	public bool IsGround() {
		return m_isGround;
	}
}
