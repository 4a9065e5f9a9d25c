/*
 * Tallies battle results per CountType in an array sized by NUM and copies them into a ResultSend.
 * Adding a boss hit also adds the same amount to the matching plain hit type, so plain hit counts
 * include boss hits. Types at or past NUM and non-positive amounts are ignored and return 0.
 * RateCount separately keeps a success and total pair for ratios.
 */
using UnityEngine;

public class PSY_ResultEvaluationCount
{
	public enum CountType
	{
		HIT_PARALYZER,
		HIT_ELIMINATOR,
		HIT_DECOMPOSER,
		HIT_PARALYZER_BOSS,
		HIT_ELIMINATOR_BOSS,
		HIT_DECOMPOSER_BOSS,
		NEGOTIATION_PURSUASION,
		NEGOTIATION_REPRIMAND,
		NEGOTIATION_WARNING,
		/// <summary>
		/// NUM sizes the array and marks the range limit, so new types must be added before it.
		/// </summary>
		NUM,
	}
	
	private int[] count;
	
	public PSY_ResultEvaluationCount()
	{
		int num = ((int)(CountType.NUM));
		count = new int[num];
		
		//	初期化
		Clear();
	}
	
	public void Clear() //!< すべてのカウントをリセット
	{
		int num = (int)(CountType.NUM);
		for( int i=0; i<num; ++i ) count[i] = 0;
	}
	
	public int GetCount( CountType type )
	{
		//	カウント数以降のタイプなら0を返す
		if( (int)CountType.NUM <= (int)type ) return 0;
		return count[( int )type ];
	}
	
	public int AddCount( CountType type, int value = 1 )
	{
		//	カウント数以降のタイプなら0を返す
		if( (int)CountType.NUM <= (int)type ) return 0;
		if( value <= 0 ) return 0;

		switch( type )
		{
		// Example: AddCount(HIT_PARALYZER_BOSS, 2) adds 2 to HIT_PARALYZER through the recursive
		// call, then adds 2 to the boss entry and returns the new boss count.
		case CountType.HIT_PARALYZER_BOSS:	AddCount( CountType.HIT_PARALYZER, value); break;
		case CountType.HIT_ELIMINATOR_BOSS:	AddCount( CountType.HIT_ELIMINATOR, value); break;
		case CountType.HIT_DECOMPOSER_BOSS:	AddCount( CountType.HIT_DECOMPOSER, value); break;
		}
		
		return count[( int )type ] += value;
	}
	
	public void ReferResultSend( ref ResultSend rs )
	{
		rs.paralyzer			= GetCount( CountType.HIT_PARALYZER 		);
		rs.eliminator			= GetCount( CountType.HIT_ELIMINATOR 		);
		rs.decomposer			= GetCount( CountType.HIT_DECOMPOSER 		);

		rs.paralyzer_boss		= GetCount( CountType.HIT_PARALYZER_BOSS 	);
		rs.eliminator_boss		= GetCount( CountType.HIT_ELIMINATOR_BOSS 	);
		rs.decomposer_boss		= GetCount( CountType.HIT_DECOMPOSER_BOSS 	);
		
		rs.persuasion			= GetCount( CountType.NEGOTIATION_PURSUASION 	);
		rs.reprimand			= GetCount( CountType.NEGOTIATION_REPRIMAND 	);
		rs.warning				= GetCount( CountType.NEGOTIATION_WARNING 		);
	}
	
	public class RateCount
	{
		private int total;
		private int success;
		
		public RateCount() { Clear(); }
		
		public void Clear()
		{
			total = 0;
			success = 0;
		}
		
		public void AddSccess( int value = 1 )
		{
			total += value;
			success += value;
		}

		public void AddFailure( int value = 1 )
		{
			total += value;
		}
		
		//	論理関数にまとめて表示しているため、表示したいレート毎の値を提供したい
		public float CalcRateSuccess()
		{
			//	0除算対策
			if ( total == 0 ) { return 0.0f; }
			// Example: 3 successes out of 4 give 0.75 here and 0.25 from CalcRateFailure; with no
			// entries both return 0.
			return (float)success / (float)total;
		}
		
		public float CalcRateFailure()
		{
			//	0除算対策
			if ( total == 0 ) { return 0.0f; }			
			return (float)(total - success) / (float)total;
		}
	}
}
