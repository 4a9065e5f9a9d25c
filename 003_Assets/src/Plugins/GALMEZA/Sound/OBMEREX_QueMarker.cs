/*
 * Holds the cue markers of one sound ID; GetMarkerLength returns 0 for a null array, while the
 * indexer reads the array unchecked.
 */
using System;

/// <summary>
/// 一つのサウンドのキューマーカー（再生位置に付けた目印）の一覧。
/// 再生位置がマーカーの開始・終了時間を過ぎた時に、OBMEREX_AudioManagerがマーカーのデリゲートを呼ぶ。
/// </summary>
[Serializable]
public class OBMEREX_QueMarker
{
	[Serializable]
	public class Marker
	{
		public string name;			// マーカー名
		public float startTime;		// 開始時間(秒)
		public float finishTime;	// 終了時間(秒)
	}

	public string audioId;			// 対象のサウンドID
	public Marker[] markers;

	//---------------------------------------
	// method
	//---------------------------------------
	public int GetMarkerLength()
	{
		return(this.markers != null ? this.markers.Length : 0);
	}

	public Marker this[int _index]
	{
		get
		{
			// Valid only for indexes below GetMarkerLength; otherwise this throws.
			return(this.markers[_index]);
		}
	}
}
