// Part of the stand-in for NGUI's EventDelegate (Tasharen's NGUI asset, not served): the form that a scene or prefab gives in the
// inspector, a target and a method name. The prefab form names only the target's object, so the method is looked up on the target,
// then on the other components of its object.
using System.Reflection;
using UnityEngine;

[System.Serializable]
public partial class EventDelegate
{
	[SerializeField] private MonoBehaviour mTarget;
	[SerializeField] private string mMethodName;

	private EventDelegate() { }

	private bool ExecuteSerialized()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		foreach (MonoBehaviour target in System.Linq.Enumerable.Concat(new[] { mTarget }, mTarget.GetComponents<MonoBehaviour>()))
		{
			MethodInfo method = target.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method == null) continue;
			method.Invoke(target, null);
			return true;
		}
		return false;
	}
}
