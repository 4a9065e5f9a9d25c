/*
 * Holds one shared Unity component of type T. Create returns false if an instance already exists;
 * otherwise it either builds a new GameObject named after T, or reuses the given object's T
 * component and adds one if absent. With dontDestroy, Create also keeps that object across scene
 * loads. Release only clears the static reference and reports whether one was held, leaving the
 * GameObject and component in place.
 */
using UnityEngine;

//================================================================
// singleton class
//----------------------------------------------------------------
namespace CynoLor
{
	public abstract class FSingletonBehaviour<T> : FBehaviour where T : FBehaviour
	{
		//================================
		//member variables
		//--------------------------------
		private static T instance;
		
		//================================
		//properties
		//--------------------------------
		public static T Instance {
			get	{ return instance; }
		}
		
		//================================
		//public methods
		//--------------------------------
		public static bool Create( bool dontDestroy, GameObject go = null )
		{
			if( instance != null ) return false;
			
			if( go == null )
			{
				go = new GameObject();
				go.name = typeof( T ).ToString();
				instance = go.AddComponent<T>();
			}
			else
			{
				instance = go.GetComponent<T>();
				if( instance == null )
				{
					instance = go.AddComponent<T>();
				}
			}
			
			if( dontDestroy )
			{
				GameObject.DontDestroyOnLoad( go );
			}
			return true;
		}
		
		public static bool Release()
		{
			if( instance == null ) return false;
			
			instance = (T)null;
			return true;
		}
	}
}
