/*
 * Depth-based blur for a camera. Before each frame renders, a hidden camera copies the main
 * camera's settings and draws the scene with a replacement shader into a screen-sized texture.
 * OnRenderImage then passes that texture as _DepthTex to the blur material while blitting the
 * frame.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_DepthBlur")]
public class BCR_TPS_DepthBlur : MonoBehaviour {
    public Shader m_depthRenderShader;

    public Shader m_depthBlurShader;
	
	private Material m_material;
	
	private RenderTexture m_depthTexture;
	
	private Camera m_depthCamera;

	void Start() {
		// The texture is sized once from the screen size in Start.
		m_depthTexture = new RenderTexture(Screen.width, Screen.height, 24);
		
		m_depthCamera = new GameObject("DapthCamera").AddComponent<Camera>();
		
		// Kept disabled so it renders only when OnPreRender calls it.
		m_depthCamera.enabled = false;
		
		m_depthCamera.transform.parent = transform;
	}
	
	void Update() {
	}

	void OnDestroy() {
		Destroy(m_depthTexture);
	}

    void OnPreRender() {
		m_depthCamera.CopyFrom(camera);
		
        m_depthCamera.targetTexture = m_depthTexture;

        m_depthCamera.RenderWithShader(m_depthRenderShader, null); 
    }

    void OnRenderImage(RenderTexture a_srcImage, RenderTexture a_dstImage) {
        if (m_material == null) {
            m_material = new Material(m_depthBlurShader);
        }

        m_material.SetTexture("_DepthTex", m_depthTexture);

		Graphics.Blit(a_srcImage, a_dstImage, m_material);
    }
}
