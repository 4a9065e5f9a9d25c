// Stand-in for NGUI's EventDelegate (Tasharen's NGUI asset, not served): a delegate that calls a method of a target by its name; a
// parameter as the inspector gives it.
using System.Reflection;
using UnityEngine;

public partial class EventDelegate
{
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		MethodInfo method = target == null ? null : target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method != null) mCallback = () => method.Invoke(target, null);
	}

	/// <summary>An object and one of its fields or properties (none: the object itself). The prefab form names only the object, so a
	/// component that the method expects is taken from that object.</summary>
	[System.Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;

		internal object Value(System.Type expected)
		{
			if (obj == null) return null;
			if (string.IsNullOrEmpty(field))
			{
				GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
				return typeof(Component).IsAssignableFrom(expected) && go != null ? go.GetComponent(expected) : obj;
			}
			PropertyInfo property = obj.GetType().GetProperty(field);
			return property != null ? property.GetValue(obj, null) : obj.GetType().GetField(field).GetValue(obj);
		}
	}
}
