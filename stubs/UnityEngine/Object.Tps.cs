// Stand-in for UnityEngine.Object (Unity engine, not rebuilt): the hide flags that the TPS battle sets, kept as set.
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public partial class Object
	{
		public HideFlags hideFlags { get; set; }
	}
}
