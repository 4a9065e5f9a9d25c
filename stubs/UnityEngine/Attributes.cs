// Stand-in for Unity's script attributes (Unity engine, not rebuilt): markers that the editor reads; SerializeField also marks what Instantiate copies.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		internal readonly Type m_Type;
		/// <summary>
		/// Unity also takes two or three types in one attribute; this stub takes only one.
		/// </summary>
		public RequireComponent(Type type) { m_Type = type; }
	}
}

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }
}
