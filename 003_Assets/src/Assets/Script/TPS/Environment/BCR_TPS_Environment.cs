/*
 * Holds a scene's lighting and fog values and its bullet-mark manager, and registers itself with
 * the TPS manager on Start. When a manager exists, the scene's own camera is switched off at once.
 * ApplySceneSettings later makes that camera the standard camera and copies its bloom settings to
 * the player camera.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_Environment")]
public class BCR_TPS_Environment : MonoBehaviour {
	public Color				m_ambientLight;
	public float				m_flareStrength;
	public bool					m_fog;
	public Color				m_fogColor;
	public float				m_fogDensity;
	public float				m_fogEndDistance;
	public FogMode				m_fogMode;
	public float				m_fogStartDistance;
	public Camera				m_camera;
	public ColorSpace			m_lightmapBakedColorSpace;
	public LightmapsMode		m_lightmapsMode;
	public LightProbes			m_lightProbes;
	public BCR_TPS_BulletMarkManager	m_bulletMarkManager;

	public BCR_TPS_BulletMarkManager	GetBulletMarkManager(){
		return m_bulletMarkManager;
	}

	// Use this for initialization
	void Start () {
		BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
		if (manager != null) {
			if (m_camera != null) {
				m_camera.gameObject.SetActive(false);
			}
			manager.EntryEnviroment(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Does nothing when no camera is assigned.
	/// </summary>
	public void ApplySceneSettings()
	{
		if (m_camera != null) {
			BCR_TPS_Camera.SetStandardCamera(m_camera);
			BCR_TPS_Camera.GetPlayerCamera().ReferBloomSettingFromBGCamera();
		}
	}
}
