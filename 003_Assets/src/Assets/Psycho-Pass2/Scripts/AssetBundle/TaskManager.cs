/*
 * Created on first Instance access as a new GameObject kept across scene loads; Task runs its
 * coroutines on it.
 */
using UnityEngine;

/// <summary>
/// Taskのコルーチンを動かすオブジェクト（初めて使う時に作り、シーンをまたいで残す）.
/// </summary>
public class TaskManager : MonoBehaviour
{
	private static TaskManager singleton;

	public static TaskManager Instance
	{
		get
		{
			if (singleton == null)
			{
				GameObject go = new GameObject("TaskManager");
				DontDestroyOnLoad(go);
				singleton = go.AddComponent<TaskManager>();
			}
			return singleton;
		}
	}
}
