// Part of the stand-in for NGUI's EventDelegate (Tasharen's NGUI asset, not served): the form that a scene or prefab gives in the
// inspector, a target, a method name and the method's parameters. The prefab form names only the target's object, so the method is
// looked up on the target, then on the other components of its object.
using System.Reflection;
using UnityEngine;

[System.Serializable]
public partial class EventDelegate
{
	[SerializeField] private MonoBehaviour mTarget;
	[SerializeField] private string mMethodName;
	[SerializeField] private Parameter[] mParameters;

	private EventDelegate() { }

	private bool ExecuteSerialized()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		int count = mParameters == null ? 0 : mParameters.Length;
		foreach (MonoBehaviour target in System.Linq.Enumerable.Concat(new[] { mTarget }, mTarget.GetComponents<MonoBehaviour>()))
		{
			MethodInfo method = System.Array.Find(target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
				m => m.Name == mMethodName && m.GetParameters().Length == count);
			if (method == null) continue;
			ParameterInfo[] types = method.GetParameters();
			object[] args = new object[count];
			for (int i = 0; i < count; i++) args[i] = mParameters[i].Value(types[i].ParameterType);
			method.Invoke(target, args);
			return true;
		}
		return false;
	}
}
