/*
 * Copies one rendered frame into m_screenCaptureTexture on request. The component starts disabled.
 * Capture enables it, so Unity calls OnRenderImage for the next rendered frame. That call copies
 * the image, passes it through unchanged and disables the component again.
 */
using UnityEngine;

//--------------------------------------
//  class
//--------------------------------------
[AddComponentMenu("BCR/TPS/TPS_ScreenCapture")]
public class BCR_TPS_ScreenCapture : MonoBehaviour
{
    public RenderTexture m_screenCaptureTexture;

    //-------------------------------------
    //  キャプチャ
    //-------------------------------------
    public void Capture()
    {
        enabled = true;
    }

    public RenderTexture GetTexture()
    {
        return m_screenCaptureTexture;
    }

    //-------------------------------------
    //  初期化
    //-------------------------------------
    void Awake()
    {
        enabled = false;
    }

    //-------------------------------------
    //  開始処理
    //-------------------------------------
    void Start()
    {
    }

    //-------------------------------------
    //  描画イベント
    //-------------------------------------
    void OnRenderImage( RenderTexture a_srcImage, RenderTexture a_dstImage )
    {
        // スクリーンキャプチャ
        if ( m_screenCaptureTexture != null )
        {
            // Without a target texture the frame is not copied, but it is still passed through.
            Graphics.Blit( a_srcImage, m_screenCaptureTexture );
        }

        // 描画エフェクトをすべて止めてレンダー
		Graphics.Blit( a_srcImage, a_dstImage );
        
        // Disabling here limits each Capture call to exactly one frame.
        this.enabled = false;
    }
}
