/*
 * Each LateUpdate measures how far this object moved since the previous frame and takes the signed
 * part of that move along its forward axis. It then scrolls the track mesh's UV and turns every
 * wheel about its local X by that distance. For example, moving 5 units forward with circumference
 * 10 adds 180° to each wheel, and with track length 100 it lowers the UV y offset by 0.05.
 */
using UnityEngine;


[AddComponentMenu("BCR/TPS/TPS_TankCaterpillar")]
public class BCR_TPS_TankCaterpillar : MonoBehaviour {
	public OBMEREX_MeshModifier		m_caterpillar;
	public Transform[]			m_wheelArray;
	public float				m_caterpillarLength		= 100;
	public float				m_wheelCircumference	= 10;
	private Vector3				m_prevPosition;
	private float				m_moveValue;
		
	void Awake()
	{
		Initialize();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void LateUpdate()
	{
		Vector3		deltaMove	= transform.position - m_prevPosition;
		m_moveValue				= deltaMove.magnitude;
		
		float		dot			= Vector3.Dot( deltaMove.normalized, transform.forward );
		float		move		= deltaMove.magnitude * dot;

		// カタピラ.
		m_caterpillar.m_uvOffset.y	-= move / m_caterpillarLength;
		
		// 車輪.
		float		wheelDeltaRotation	= 360.0f * move / m_wheelCircumference;
		for ( int i = 0; i < m_wheelArray.Length; i++ )
		{
			m_wheelArray[i].transform.rotation	*= Quaternion.Euler( wheelDeltaRotation, 0.0f, 0.0f );
		}
		
		m_prevPosition	= transform.position;
	}
	
	/// <summary>
	/// Resets the baseline so a teleport after this call does not produce a jump in the track or
	/// wheels.
	/// </summary>
	public void Initialize()
	{
		m_prevPosition		= transform.position;
		m_moveValue			= 0.0f;
	}
	
	//移動量を返します
	public float GetMoveValue()
	{
		return m_moveValue;
	}
}
