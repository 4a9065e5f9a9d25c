/*
 * Floating damage number anchored to a world position. Popup puts the number on a
 * BCR_TPS_UIDigitArray, resets the timer, restarts the spawn effect and shows the object.
 * LateUpdate then advances the timer in real time and projects the position into UI space. It
 * drifts the number up and sideways after m_riseDelay, bounces each digit in turn, and fades alpha
 * after m_fadeDelay. When alpha reaches zero it hides the object. Start disables the component
 * when no BCR_TPS_Camera exists and hides the object until the first Popup.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UIDamagePopup")]
public class BCR_TPS_UIDamagePopup : MonoBehaviour
{
	// 終了の揺らぎ初期化までの遅延
	public float m_riseDelay = 0.2f;

	// 終了のフェードまでの遅延
	public float m_fadeDelay = 0.4f;

	// 終了のフェードの演出にかかる時間
	public float m_fadeTime = 0.5f;

	// 通知の揺れる高さ
	public float m_popHeight = 15f;

	// 通知の１桁あたりの揺れる時間
	public float m_popTime = 0.1f;

	// 通知の１桁あたりの遅延
	public float m_popDelay = 0.05f;

	// ダメージを表示する桁
	public BCR_TPS_UIDigitArray m_digitArray;

	// 終了の揺らぎの強さ
	public float m_windPower;

	// 終了の浮かび上がり演出の強さ
	public float m_risePower;

	// 生成演出の参照
	public GameObject m_damageEffectAsset;
	
	// 位置
	private Vector3 m_position;	

	// オフセット
	private Vector3 m_offset;
	
	// 現在の時間
	private float m_timer;
	
	// ダメージ表現で使う桁
	private int m_placeNum;

	// 生成演出のインスタンス
	private GameObject m_damageEffect;

	// ダメージの色
	private Color m_color;
	
	// アウェイク
	void Awake()
	{
		// 生成演出のインスタンスを作る
		m_damageEffect = Instantiate( m_damageEffectAsset ) as GameObject;
		// The effect is instantiated once and parented here; each Popup replays it instead of
		// creating a new one.
		m_damageEffect.transform.parent = transform;
		m_damageEffect.transform.localPosition = new Vector3( 0, 0, 5 );
	}

	// スタート
	void Start()
	{
		// カメラが無いなら
		if( null == BCR_TPS_Camera.GetInstance() )
		{
			enabled = false;
		}
		
		if( m_digitArray == null )
		{
			m_digitArray = gameObject.GetComponent<BCR_TPS_UIDigitArray>();
		}

		// 非表示にしておく
		gameObject.SetActive( false );
	}

	// レイトアップデイト
	void LateUpdate()
	{
		// ダメージの桁が無いなら
		if( null == m_digitArray )
		{
			return;
		}

		// 揺れる時間
		float likeTime = Mathf.Max( m_timer - m_riseDelay, 0 );

		// 表示位置を移動させている
		Vector3 position = BCR_TPS_Camera.WorldToUIPoint( m_position ) + m_offset;
		// Drift grows as half the time squared, like steady acceleration. With m_riseDelay 0.2 and
		// m_timer 0.6, t = 0.4 gives 0.08 times m_risePower upward and 0.08 times m_windPower
		// sideways.
		float likeLike = 0.5f * likeTime * likeTime;
		position.z = 100.0f;
		position.y = position.y + m_risePower * likeLike;
		position.x = position.x + m_windPower * likeLike;
		
		transform.localPosition = position;
		
		// 有効な逆補間位置
		float a =  1.0f - Mathf.Clamp01( ( m_timer - m_fadeDelay ) / m_fadeTime );
		a *= a;

		// 見えなくなったら
		if( 0.0f >= a )
		{
			// 非表示にして終了
			gameObject.SetActive( false );
			return;
		}
		
		m_color.a = a;
		m_digitArray.SetColor( m_color );
		// 桁の数だけ
		for( int d=0; d< m_placeNum; d++ )
		{
			// Slot d counts up from the lowest digit, so digitIndex counts down from the highest.
			// The most significant digit pops first and each lower one m_popDelay later.
			int digitIndex = m_placeNum - d - 1;
			
			// Triangle wave that rises from 0 to 1 over m_popTime, falls back, and stays at 0
			// after twice m_popTime. With the defaults, a digit delayed 0.05 peaks at timer 0.15
			// and lands at 0.25.
			float i = ( m_timer - m_popDelay * digitIndex ) / m_popTime;
			if( i > 1.0f )
			{
				i = 2.0f - i;
			}
			i = Mathf.Clamp01( i );
			
			BCR_TPS_UIDigit digit = m_digitArray.GetDigitObject( d );
			Vector3 pos = digit.transform.localPosition;
			pos.y = m_popHeight * i;
			digit.transform.localPosition = pos;
		}

		m_timer += BCR_TPS_Time.GetRealDeltaTime();
	}
	
	// ポップアップ
	public void Popup( int a_damage, Vector3 a_position, Vector3 a_offset, bool a_isAttenuation )
	{
		// 桁の指定が無いなら終了
		if( null == m_digitArray )
		{
			return;
		}

		m_timer = 0;
		m_position = a_position;
		m_offset = a_offset;
		// Attenuated damage is cyan (0,1,1); other damage is white.
		if( a_isAttenuation == false )
		{
			m_color = Color.white;
		}
		else 
		{
			m_color = new Color( 0.0f, 1.0f ,1.0f );
		}
		m_digitArray.SetColor( m_color );

		m_placeNum = m_digitArray.SetNumber( a_damage );

		// Digits reset to y 0, so a popup reused mid-bounce starts flat.
		for( int d=0; d<m_placeNum; d++ )
		{
			BCR_TPS_UIDigit digit = m_digitArray.GetDigitObject( d );
			Vector3 pos = digit.transform.localPosition;
			pos.y = 0;
			digit.transform.localPosition = pos;
		}

		// 生成演出を呼び出す
		OBMEREX_UVFrameAnimation uvFrameAnim = m_damageEffect.GetComponent<OBMEREX_UVFrameAnimation>();
		// Plays through OBMEREX_UVFrameAnimation when present, otherwise rewinds and replays the
		// legacy Animation.
		if( uvFrameAnim != null )
		{
			uvFrameAnim.Play();
		}
		else if( m_damageEffect.animation != null )
		{
			m_damageEffect.animation.Rewind();
			m_damageEffect.animation.Play();			
		}
		
		// 表示にして終了
		gameObject.SetActive( true );
	}
}
