/*
 * Stores marker lists for many sounds in one ScriptableObject asset; GetQueMarker scans them in
 * order, skips null entries, and returns the first whose audioId matches, else null.
 */
using UnityEngine;

/// <summary>
/// サウンドのキューマーカー情報のアセット（サウンドID毎のマーカー一覧）。
/// </summary>
public class OBMEREX_QueMarkerAsset : ScriptableObject
{
	public OBMEREX_QueMarker[] queMarkers;

	//---------------------------------------
	// method
	//---------------------------------------
	/// <summary>
	/// サウンドIDのマーカー一覧を取得する。無ければnull。
	/// </summary>
	public OBMEREX_QueMarker GetQueMarker(string _audioId)
	{
		if (this.queMarkers == null) return(null);

		foreach (OBMEREX_QueMarker queMarker in this.queMarkers)
		{
			if (queMarker != null && queMarker.audioId == _audioId)
			{
				return(queMarker);
			}
		}
		return(null);
	}
}
