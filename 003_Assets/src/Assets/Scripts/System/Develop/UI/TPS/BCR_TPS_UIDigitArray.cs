/*
 * Lays out and fills a row of BCR_TPS_UIDigit instances to show an integer. Create instantiates
 * m_place copies of m_digitAsset under this object and aligns them. SetNumber writes digits from
 * the lowest upward into slots 0, 1 and on, and can blank leading zeros. It then re-aligns only
 * the written digits and returns their count. Awake runs Create with inspector values; the
 * four-argument Create replaces those values first.
 */
using UnityEngine;

// 桁配置
[AddComponentMenu("BCR/TPS/TPS_UIDigitArray")]
public class BCR_TPS_UIDigitArray : MonoBehaviour
{
	// 桁の横方向揃え位置
	public enum Align
	{
		Right,		// 右揃え
		Cener,		// 中央揃え
		Left,	    // 左揃え
	};

	// 先頭桁は空白にする
	public bool m_isBlankEnable = false;

	// 表示桁数
	public int m_place;

	// 桁資源
	public BCR_TPS_UIDigit m_digitAsset;

	// 表示桁間隔
	public Vector2 m_digitStride;

	// 位置揃え
	public Align m_align;

    // 表示桁配列
    private BCR_TPS_UIDigit[] m_digitArray;


    // アウェイク
    void Awake()
	{
		// 桁を生成する
		Create();
	}

	// アップデイト
	void Update()
	{
	}

	// 表示桁を生成
	// ランタイム用
	public void Create( int a_place, bool a_isBlankEnable, BCR_TPS_UIDigit a_asset, Vector2 a_digitStride )
	{
		m_place			= a_place;
		m_isBlankEnable	= a_isBlankEnable;
		m_digitAsset	= a_asset;
		m_digitStride	= a_digitStride;

		Create();
	}

	// 表示桁を生成
	public void Create()
	{
        // 桁数が０ならここまで
		if( m_place == 0 )
		{
			// With zero places no array is built, so SetColor does nothing and SetNumber returns
			// 0.
			return;
		}

        // 桁配列を生成する
        m_digitArray = new BCR_TPS_UIDigit[m_place];

		// 桁を生成する
		for( int l_k=0; l_k<m_place; l_k++ )
		{
			// 桁のインスタンスを生成する
			GameObject l_digitWork = Instantiate( m_digitAsset.gameObject ) as GameObject;
			BCR_TPS_UIDigit l_digitObject = l_digitWork.GetComponent<BCR_TPS_UIDigit>();
			m_digitArray[l_k] = l_digitObject;
			l_digitObject.transform.SetParentKeepLocalTransform( transform );
		}
		
        // 桁を表示用に配置する
        AlignNumber( m_place );
	}

	// 数字の色相を調整する。
	public void SetColor( Color a_color )
	{
		if( m_digitArray != null )
		{
			for( int l_i=0; l_i<m_digitArray.Length; l_i++ )
			{
				BCR_TPS_UIDigit digit = m_digitArray[l_i];
				digit.SetColor( a_color );
			}
		}
	}

	// 表示桁に数字をセットしていく
	// 数字の桁数を返す
	public int SetNumber( int a_number )
	{
		// 数字の桁数を取得する
		int l_placeNum = 0;

		// 桁配列が有効かどうか
		if( m_digitArray != null )
		{
			// 表示桁に数字をセットしていく
			for( int l_i=0; l_i<m_digitArray.Length; l_i++ )
			{
				// Splits off the lowest digit. For 305, slot 0 gets 5 and a_number becomes 30,
				// then slot 1 gets 0 and slot 2 gets 3. Digits beyond m_place are dropped.
				int l_number = a_number;
				a_number /= 10;
				int l_result = l_number - a_number * 10;

				// 最上位の桁も 0 鳴らばここに来て空白処理をするかどうかを決める
				if( m_isBlankEnable == false || l_i == 0 || l_number > 0 )
				{
					m_digitArray[l_i].SetDigit( l_result );

					// カウントアップ
					l_placeNum++;
				}
				else {
					m_digitArray[l_i].SetBlank();
				}
			}		
		}

		// 桁を表示用に配置する
		AlignNumber( l_placeNum );

		// 数字の桁数を返す
		return l_placeNum;
	}

	// 表示桁数を返す
	public int GetPlaceNum()
	{
		return m_place;
	}
	
	// インデックスから数値オブジェクトを取得
	public BCR_TPS_UIDigit GetDigitObject( int a_index )
	{
		// Not bounds-checked; a_index must be below m_place.
		return m_digitArray[ a_index ];
	}

	// 桁を並べる
	private void AlignNumber( int a_place )
	{
		// 基準位置
		Vector2 l_basePos = Vector2.zero;
		switch( m_align )
		{
			// 右揃え
			case Align.Right:
			{
				l_basePos  = Vector2.zero;
			}
			break;
			// 中央揃え
			case Align.Cener:
			{
				// Right starts at the origin, Center starts half a row back, and Left starts a
				// full row back. With stride (-20,0) and 3 digits, Center places them at x 30, 10
				// and -10.
				l_basePos  = ( -m_digitStride * a_place ) / 2.0f;
			}
			break;
			// 左揃え
			case Align.Left:
			{	
				l_basePos  = -m_digitStride * a_place;
			}
			break;
		}

		// Only the first a_place slots move; blanked slots keep their previous positions.
		for( int l_i=0; l_i<a_place; l_i++ )
		{
			// 桁の配置
			m_digitArray[ l_i ].transform.localPosition = (Vector3)( l_basePos + (Vector2)( m_digitStride * l_i ) );
		}
	}
}
