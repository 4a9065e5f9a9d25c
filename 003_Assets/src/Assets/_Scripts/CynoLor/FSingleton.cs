/*
 * Holds one shared instance for each type T. Instance stays null until Create builds it with T's
 * parameterless constructor, and repeat calls to Create keep the existing object. Release drops
 * the reference, so the next Create builds a new one.
 */
using UnityEngine;

//================================================================
// singleton class
//----------------------------------------------------------------
namespace CynoLor
{
	public abstract class FSingleton<T> where T : class, new()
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
		public static void Create()
		{
			if( instance != null )
			{
				return;
			}
			instance = new T();
		}
		
		public static void Release()
		{
			instance = (T)null;
		}
		
		protected FSingleton() {}
	}
}
