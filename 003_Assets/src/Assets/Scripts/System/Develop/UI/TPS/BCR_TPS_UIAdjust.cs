/*
 * Scales this object uniformly each frame so a design canvas of m_width by m_height fits the UI
 * camera's orthographic view. Vertical mode matches the view height, orthographicSize times two,
 * to m_height. Horizontal mode matches the view width, that height times aspect, to m_width.
 * Nothing changes while no camera is assigned.
 */
using UnityEngine;

// 画面サイズ調整コンポーネント
// 大抵は一度きりの調整なのでソースコードは汚めです。

// コンポーネント
[AddComponentMenu("BCR/TPS/TPS_UIAdjust")]
public class BCR_TPS_UIAdjust : MonoBehaviour
{
	// 列挙

    // 垂直合わせリサイズ
    // 水平合わせリサイズ
    public enum Anchor
	{
		Vertical,
		Horizontal,
	}

	// メンバ

    // UIカメラ
    public Camera m_uiCamera = null;
	// 合わせ方向
	public Anchor m_anchor = Anchor.Vertical;
	// 設定したい横方向サイズ
	public float m_width = 640.0f;
	// 設定したい縦方向サイズ
	public float m_height = 1136.0f;

	// 関数

	// 更新
	void Update()
	{
		// スケール調整

		// カメラが無かったら何もしない
		if( m_uiCamera == null )
		{
			return;
		}

		// 縦幅合わせか横幅合わせかで処理を分ける
		switch( m_anchor )
		{
		case Anchor.Vertical:
			{
				// 縦幅
				float l_length = m_uiCamera.orthographicSize * 2.0f;

				// 画面の縦幅から調整する
				float l_scale = l_length / m_height;
				// Example: orthographicSize 568 gives height 1136, and 1136 / 1136 = scale 1.
				transform.localScale = new Vector3( l_scale, l_scale, l_scale );
			}
			break;

		case Anchor.Horizontal:
			{
				// 横幅
				float l_length = m_uiCamera.orthographicSize * 2.0f * m_uiCamera.aspect;

				// 画面の横幅から調整する
				float l_scale = l_length / m_width;
				transform.localScale = new Vector3( l_scale, l_scale, l_scale );
			}
			break;
		}
	}
}
