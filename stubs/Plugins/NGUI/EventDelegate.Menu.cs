// Stand-in for NGUI's EventDelegate (Tasharen's NGUI asset, not served): a delegate that calls a method of a target by its name.
using System.Reflection;
using UnityEngine;

public partial class EventDelegate
{
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		MethodInfo method = target == null ? null : target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method != null) mCallback = () => method.Invoke(target, null);
	}
}
