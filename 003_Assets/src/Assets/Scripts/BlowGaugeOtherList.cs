/*
 * Keeps BlowGaugeOther gauges in the order they were added. Each added gauge gets a per-type index
 * equal to the number of gauges of the same GaugeType already in the list, and Setup is called
 * with that index and the shared timer values. Lookups by list position return null when out of
 * range, and Clear calls DestoryObjects on every gauge before it empties the list.
 */
using System.Collections.Generic;

//!
//! 衝撃力を与えられるゲージ（BlowGaugeOther）の一覧
//!
public class BlowGaugeOtherList
{
	//=====================================

	private List<BlowGaugeOther>	m_GaugeList = new List<BlowGaugeOther>();

	//=====================================

	public int Count
	{
		get{ return m_GaugeList.Count; }
	}

	//=====================================

	//!
	//! ゲージを追加してセットアップする
	//! 種類ごとに最初のゲージは画面上のオブジェクトをそのまま使い、２つ目からはそのクローンを使う
	//!
	public void Add( BlowGaugeOther i_Gauge, float i_TimerLengthAngle, float i_TimerEndTime )
	{
		// Example: adding gauges of types A, B, A gives them indices 0, 0 and 1.
		int index = 0;
		foreach ( BlowGaugeOther gauge in m_GaugeList )
		{
			if ( gauge.GaugeType == i_Gauge.GaugeType ) index++;
		}

		i_Gauge.Setup( index, i_TimerLengthAngle, i_TimerEndTime );
		m_GaugeList.Add( i_Gauge );
	}

	public void Add( BlowGaugeOther[] i_Gauges, float i_TimerLengthAngle, float i_TimerEndTime )
	{
		foreach ( BlowGaugeOther gauge in i_Gauges )
		{
			Add( gauge, i_TimerLengthAngle, i_TimerEndTime );
		}
	}

	//! 範囲外ならnull
	public BlowGaugeOther GetGaugeOther( int i_Index )
	{
		if ( i_Index < 0 || i_Index >= m_GaugeList.Count ) return null;
		return m_GaugeList[i_Index];
	}

	//!
	//! ゲージのオブジェクトを破棄して一覧を空にする
	//!
	public void Clear()
	{
		foreach ( BlowGaugeOther gauge in m_GaugeList )
		{
			gauge.DestoryObjects();
		}
		m_GaugeList.Clear();
	}
}
