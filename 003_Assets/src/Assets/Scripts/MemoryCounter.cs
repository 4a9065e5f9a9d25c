/*
 * Each frame, shows the used heap in MB against total system memory in a GUIText.
 */
using UnityEngine;

///メモリ使用量を表示するスクリプト
public class MemoryCounter : MonoBehaviour
{
	public MemoryCounter(){
	}
	
	void Start(){
		allMemorySize = SystemInfo.systemMemorySize;
	}
	
	void Update(){
		// Integer division truncates, so a heap of 52,428,800 bytes shows as 50.
		string str = string.Format("MEM: {0:D} / {1:D}MB", Profiler.usedHeapSize/1024/1024, allMemorySize);
		guiText.text = str;
	}

#region members
	private long allMemorySize;
#endregion
}
