/*
 * Camera image effect that combines a bloom pass with a timed radial blur. Awake creates a hidden
 * helper camera, render textures sized from the screen at that moment, and the materials. Blur
 * starts a blur centered on a screen point for a given duration and enables the component. Update
 * counts the timer down and, at zero, sets enabled back to the bloom flag. OnRenderImage renders
 * bloom first, into the work texture when a blur is also running. The radial blur then reads that
 * texture and writes the destination, with strength fading linearly as the timer runs out.
 */
using UnityEngine;

//--------------------------------------
//  class
//--------------------------------------
[AddComponentMenu("BCR/TPS/TPS_RadialBlur")]
public class BCR_TPS_RadialBlur : MonoBehaviour
{
    private Vector3 m_blurCenter = Vector3.zero;

    public Shader  m_shader;
    private Material m_material;
    private float m_effectiveTimer;
    private float m_time;
    private bool m_isBlurEnable = true;

    public float m_blurPower;

    // ブルーム
    public Shader m_brightnessShader;
    public Shader m_blurShader;
    public Shader m_blendShader;

    private RenderTexture m_blurImage;

    public bool m_isBloomEnable;

    private Material m_brightnessMaterial;
    private Material m_gaussianMaterial;
    private Material m_additiveMaterial;

    private RenderTexture m_bloomImage0;
    private RenderTexture m_bloomImage1;
    private RenderTexture m_bloomImage2;

    public float m_brightnessOffset = 0.5f;
    public float m_brightnessScale = 2.0f;
    public float m_brightnessBias = 2.0f;

    // 被写界深度
    public Shader m_depthRenderShader;
    private Material m_depthRenderMaterial;

    // ブルーム用カメラ
    private RenderTexture m_workImage;        // レンダリングテクスチャ
    /// <summary>
    /// The helper camera is disabled and hidden, so it renders only when RenderWithShader is called
    /// and is not saved with the scene.
    /// </summary>
    private Camera m_depthCamera;

    //-------------------------------------
    //  初期化処理
    //-------------------------------------
    void Awake()
    {
        // ブルーム用カメラ
        m_depthCamera = new GameObject("DapthCamera").AddComponent<Camera>();
        m_depthCamera.enabled = false;
        m_depthCamera.hideFlags = HideFlags.HideAndDontSave;
        // 作業用レンダリングテクスチャ
        m_workImage = new RenderTexture(Screen.width, Screen.height, 24);
        m_workImage.Create();

        m_isBlurEnable = BCR_TPS_Manager.Instance.IsRadialBlurEnable();

        GetMaterial();

        m_blurImage = new RenderTexture(Screen.width / 2, Screen.height / 2, 0);
        m_blurImage.Create();

        GetBrightnessMaterial();
        GetGaussianMaterial();
        GetAdditiveMaterial();

        // The bloom chain goes half size, then quarter size: 1920×1080 gives 960×540 and then
        // 480×270.
        m_bloomImage0 = new RenderTexture(Screen.width / 2, Screen.height / 2, 0);
        m_bloomImage0.Create();

        m_bloomImage1 = new RenderTexture(Screen.width / 4, Screen.height / 4, 0);
        m_bloomImage1.Create();

        m_bloomImage2 = new RenderTexture(Screen.width / 4, Screen.height / 4, 0);
        m_bloomImage2.Create();
    }

    void OnDestroy()
    {
        m_bloomImage0.Release();
        Destroy(m_bloomImage0);
        m_bloomImage1.Release();
        Destroy(m_bloomImage1);
        m_bloomImage2.Release();
        Destroy(m_bloomImage2);
        m_blurImage.Release();
        Destroy(m_blurImage);
        m_workImage.Release();
        Destroy(m_workImage);
    }

    void Start()
    {
        // The component runs per frame only when bloom is on. Blur turns it on temporarily.
        enabled = m_isBloomEnable;
    }

    //-------------------------------------
    //  更新処理
    //-------------------------------------
    void Update()
    {
        // Once the timer reaches zero it stays clamped at 0, and enabled reverts to the bloom
        // flag, which switches the component off if bloom is off.
        m_effectiveTimer -= BCR_TPS_Time.GetRealDeltaTime();
        if ( m_effectiveTimer <= 0 )
        {
            m_effectiveTimer = 0;
            enabled = m_isBloomEnable;
        }
    }

    //-------------------------------------
    //  グロー開始
    //-------------------------------------
    public void Blur( Vector2 a_center, float a_time )
    {
        if( !m_isBlurEnable ) return;

        // A zero or negative duration starts nothing.
        if( a_time <= 0 ) return;

        // The screen pixel position becomes 0..1 viewport coordinates through this object's
        // Camera, so a Camera component is required.
        m_blurCenter = camera.ScreenToViewportPoint( a_center );

        m_time = a_time;
        m_effectiveTimer = a_time;

        enabled = true;
    }

    //-------------------------------------
    //  設定
    //-------------------------------------
    public void SetEnable( bool a_isEnable )
    {
        // The manager's setting overrides the argument. Neither flag changes enabled here: a
        // disabled component stays off until Blur enables it.
        if(
            BCR_TPS_Manager.Instance.IsRadialBlurEnable() == false
            )
        {
            a_isEnable = false;
        }

        this.m_isBlurEnable = a_isEnable;
        this.m_isBloomEnable = a_isEnable;
    }

    //-------------------------------------
    //  プレイヤー関数
    //-------------------------------------
    //-------------------------------------
    //  グローマテリアルの取得
    //-------------------------------------
    private Material GetMaterial()
    {
        if( m_material == null )
        {
            m_material = new Material( m_shader );
        }
        return m_material;
    }

    //-------------------------------------
    //  輝度抽出スクリーンイメージ エフェクト マテリアルの取得
    //-------------------------------------
    private Material GetBrightnessMaterial()
    {
        if( m_brightnessMaterial == null )
        {
            m_brightnessMaterial = new Material( m_brightnessShader );
        }
        return m_brightnessMaterial;
    }

    //-------------------------------------
    //  グローマテリアルの取得
    //-------------------------------------
    private Material GetGaussianMaterial()
    {
        if ( m_gaussianMaterial == null )
        {
            m_gaussianMaterial = new Material( m_blurShader );
        }
        return m_gaussianMaterial;
    }

    //-------------------------------------
    //  加算合成
    //-------------------------------------
    private Material GetAdditiveMaterial()
    {
        if ( m_additiveMaterial == null )
        {
            m_additiveMaterial = new Material( m_blendShader );
        }
        return m_additiveMaterial;
    }

    //-------------------------------------
    //  被写界深度
    //-------------------------------------
    private Material GetDepthRenderMaterial()
    {
        if ( m_depthRenderMaterial == null )
        {
            m_depthRenderMaterial = new Material( m_depthRenderShader );
        }
        return m_depthRenderMaterial;
    }

    //-------------------------------------
    //  描画処理
    //-------------------------------------
    private void OnRenderImage( RenderTexture a_srcImage, RenderTexture a_dstImage )
    {
        // ブルーム（グロー）
        if ( m_isBloomEnable )
        {
            // Routing works as follows. With both effects on, bloom writes m_workImage and the
            // blur reads it into the destination. With bloom only, bloom writes the destination
            // directly. With blur only, the blur reads the source image.
            RenderTexture BloomTargert = m_effectiveTimer > 0 ? m_workImage : a_dstImage;
            OnBloom( a_srcImage, BloomTargert );
        }

        // ラジアルブルー
        if ( m_effectiveTimer > 0 )
        {
            RenderTexture blurTarget = m_isBloomEnable ? m_workImage : a_srcImage;
            OnRadialBlur( blurTarget, a_dstImage );
        }
    }

    //-------------------------------------
    //  ブルーム（グロー）
    //-------------------------------------
    private void OnBloom( RenderTexture a_srcImage, RenderTexture a_dstImage )
    {
        // The helper camera copies this camera's settings, limits the far plane to 200 and renders
        // the scene with the depth shader into m_workImage. m_workImage is read into m_bloomImage0
        // before the final blit can overwrite it.
        m_depthCamera.CopyFrom( camera );
        m_depthCamera.farClipPlane = 200;
        m_depthCamera.targetTexture = m_workImage;
        m_depthCamera.RenderWithShader( m_depthRenderShader, null );
        m_depthCamera.targetTexture = null;
        Graphics.Blit( m_workImage, m_bloomImage0 );
        
        // Downsampling from half to quarter size.
        Graphics.Blit( m_bloomImage0, m_bloomImage1 );

        Material gaussianMaterial = GetGaussianMaterial();
        // A separable Gaussian runs horizontally into m_bloomImage2, then vertically back into
        // m_bloomImage1. The step is one full-screen pixel, for example 1/1920, even though these
        // textures are quarter size.
        gaussianMaterial.SetVector( "_Offset", new Vector4(1.0f / Screen.width, 0f, 0f ) );
        Graphics.Blit( m_bloomImage1, m_bloomImage2, gaussianMaterial );

        gaussianMaterial.SetVector( "_Offset", new Vector4(0f, 1.0f / Screen.height) );
        Graphics.Blit( m_bloomImage2, m_bloomImage1, gaussianMaterial );

        Material additiveMaterial = GetAdditiveMaterial();
        // The additive material receives the camera's original image as _ColorBuffer and adds the
        // blurred result to it.
        additiveMaterial.SetTexture( "_ColorBuffer", a_srcImage );
        Graphics.Blit( m_bloomImage1, a_dstImage, additiveMaterial );
    }

    //-------------------------------------
    //  ラジアルブルー
    //-------------------------------------
    private void OnRadialBlur( RenderTexture a_srcImage, RenderTexture a_dstImage )
    {
        Vector4 texelCenter = new Vector4( m_blurCenter.x, m_blurCenter.y, 0, 0 );
        Vector4 texelSize  = a_srcImage.texelSize;
        
        // A negative texel height means the texture is stored upside down. Flipping the center's y
        // keeps the blur on the same screen point, so 0.2 becomes 0.8.
        if(texelSize.y < 0)
        {
            texelSize.y =  -texelSize.y;
            texelCenter.y = 1 - texelCenter.y;
        }

        float power = 0;
        if( m_time > 0 )
        {
            // Strength fades linearly: blurPower 1, duration 0.5 and 0.25 remaining give 0.5. When
            // m_time is 0 the strength stays 0 and no division happens.
            power = m_blurPower * ( m_effectiveTimer / m_time );
        }

        Material material = GetMaterial();
        material.SetVector( "_TexelCenter", texelCenter );
        // These property names must match the shader exactly as written.
        material.SetFloat( "_BluerPower", power );
        material.SetVector( "_TexelSize", texelSize );
        
        Graphics.Blit( a_srcImage, a_dstImage, material );
    }
}
