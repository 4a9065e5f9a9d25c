/*
 * Declares an empty class whose only member is an empty finalizer.
 */
using UnityEngine;

using System.Collections;
using LitJson;
using ICSharpCode.SharpZipLib.GZip;

using Hashtable = System.Collections.Hashtable;

class DataManagerFunctionID
{
	~DataManagerFunctionID ()
	{
	}
}
