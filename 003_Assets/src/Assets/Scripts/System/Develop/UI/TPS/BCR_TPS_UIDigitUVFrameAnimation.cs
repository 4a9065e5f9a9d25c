/*
 * Digit drawn as one frame of an OBMEREX_UVFrameAnimation. SetDigit picks the frame for the digit,
 * tints it with the stored color and replays an optional appear animation. SetBlank hides the
 * object when m_blankAlpha is 0, otherwise it shows frame 0 at that alpha. SetColor stores the
 * color so later SetDigit and SetBlank calls reuse it.
 */
using UnityEngine;

// コンポーネント
[AddComponentMenu("BCR/TPS/TPS_UIDigitUVFrameAnimation")]
public class BCR_TPS_UIDigitUVFrameAnimation : BCR_TPS_UIDigit
{
	// 対応するデジット
	public OBMEREX_UVFrameAnimation m_uvFrameAnim;

	// 空白時のアルファ
	public float m_blankAlpha;

	// 新しく生成された数値が通知するアニメーション
	public Animation m_animation;

	// 数値の色相
	public Color m_color = Color.white;

	// アウェイク
	void Awake()
	{
		// Missing references fall back to components on this object. SetDigit and SetBlank do
		// nothing while no frame animation is found.
		if( null == m_uvFrameAnim )
		{
			m_uvFrameAnim = GetComponent<OBMEREX_UVFrameAnimation>();
		}

		if( null == m_animation )
		{
			m_animation = GetComponent<Animation>();
		}
	}

	// 数値セット
	public override void SetDigit( int a_digit )
	{
		if( null == m_uvFrameAnim )
		{
			return;
		}

		// 指定フレームに切り替え
		m_uvFrameAnim.SetFrame( a_digit, 0 );

		// 色を調整する
		m_uvFrameAnim.GetMeshModifier().SetColor( m_color );

		// 登場アニメーションを実行する
		if( null != m_animation )
		{
			m_animation.Rewind();
			m_animation.Play();
		}

		gameObject.SetActive( true );
	}

	// 空白状態にする
	public override void SetBlank()
	{
		if( null == m_uvFrameAnim )
		{
			return;
		}

		// 空白時のアルファが０鳴らば消しておく。
		if( 0.0f == m_blankAlpha )
		{
			gameObject.SetActive( false );
		}
		else 
		{
			gameObject.SetActive( true );

			// 変にならないように０を指定しておく
			m_uvFrameAnim.SetFrame( 0, 0 );

			// 色を調整する
			Color l_blankColor =  new Color( m_color.r, m_color.g, m_color.b, m_blankAlpha );
			m_uvFrameAnim.GetMeshModifier().SetColor( l_blankColor );
		}
	}

	// 数字の色相を調整する。
	public override void SetColor( Color a_color )
	{
		// 色を記録しておく。
		m_color = a_color;

		// 色を調整する
		m_uvFrameAnim.GetMeshModifier().SetColor( a_color );
	}
}
