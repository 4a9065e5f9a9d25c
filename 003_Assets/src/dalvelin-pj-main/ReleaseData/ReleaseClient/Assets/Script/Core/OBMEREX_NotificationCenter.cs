/*
 * Keeps a list of observers for each notification name and sends each live observer a Unity
 * message whose method name is the notification name, passing the Notification itself.
 * DefaultCenter lazily creates one shared center on a GameObject that is kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通知センター：名前ごとに登録したオブザーバーへ、通知の名前のメッセージを送る
/// </summary>
public class OBMEREX_NotificationCenter : MonoBehaviour
{
	private static OBMEREX_NotificationCenter defaultCenter;

	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static OBMEREX_NotificationCenter DefaultCenter()
	{
		if (defaultCenter == null)
		{
			GameObject go = new GameObject("Default Notification Center");
			DontDestroyOnLoad(go);
			defaultCenter = go.AddComponent<OBMEREX_NotificationCenter>();
		}
		return defaultCenter;
	}

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
		{
			list = new List<Component>();
			observers.Add(name, list);
		}
		// An observer is added only once per name.
		if (!list.Contains(observer))
		{
			list.Add(observer);
		}
	}

	public void PostNotification(Notification aNotification)
	{
		List<Component> list;
		if (!observers.TryGetValue(aNotification.name, out list))
		{
			return;
		}
		// 破棄されたオブザーバーは外す
		list.RemoveAll(observer => observer == null);
		// Unity's null check also removes destroyed components, and the loop then runs over a copy
		// so receivers that change the list do not break it.
		foreach (Component observer in list.ToArray())
		{
			// Observers that lack the method are skipped without error.
			observer.SendMessage(aNotification.name, aNotification, SendMessageOptions.DontRequireReceiver);
		}
	}
}
