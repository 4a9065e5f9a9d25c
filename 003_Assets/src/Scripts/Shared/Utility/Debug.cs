/*
 * Static Debug class that forwards breaks, logs and line drawing to UnityEngine.Debug. Each method
 * carries two gates: the DEBUG compilation symbol and Unity's run-time debug-build flag.
 */
using System;
using System.Diagnostics;

public static class Debug
{
	/// <summary>
	/// Read from Unity on every call rather than cached.
	/// </summary>
	public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

	/// <summary>
	/// Without DEBUG defined, call sites to these methods are dropped, including evaluation of
	/// their arguments; with DEBUG defined, a call still does nothing unless isDebugBuild is true.
	/// </summary>
	[Conditional("DEBUG")]
	public static void Break() {
		if( isDebugBuild )
			UnityEngine.Debug.Break();
	}

	[Conditional("DEBUG")]
	public static void Log( object message ) {
		if( isDebugBuild )
			UnityEngine.Debug.Log( message );
	}

	[Conditional("DEBUG")]
	public static void Log( object message, UnityEngine.Object context ) {
		if( isDebugBuild )
			UnityEngine.Debug.Log( message, context );
	}

	[Conditional("DEBUG")]
	public static void LogWarning( object message ) {
		if( isDebugBuild )
			UnityEngine.Debug.LogWarning( message );
	}

	[Conditional("DEBUG")]
	public static void LogWarning( object message, UnityEngine.Object context ) {
		if( isDebugBuild )
			UnityEngine.Debug.LogWarning( message, context );
	}

	[Conditional("DEBUG")]
	public static void LogError( object message ) {
		if( isDebugBuild )
			UnityEngine.Debug.LogError( message );
	}

	[Conditional("DEBUG")]
	public static void LogError( object message, UnityEngine.Object context ) {
		if( isDebugBuild )
			UnityEngine.Debug.LogError( message, context );
	}

	[Conditional("DEBUG")]
	public static void DrawLine( UnityEngine.Vector3 start, UnityEngine.Vector3 end ) {
		if( isDebugBuild )
			UnityEngine.Debug.DrawLine( start, end );
	}

	[Conditional("DEBUG")]
	public static void DrawLine( UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color ) {
		if( isDebugBuild )
			UnityEngine.Debug.DrawLine( start, end, color );
	}

	[Conditional("DEBUG")]
	public static void DrawLine( UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration ) {
		if( isDebugBuild )
			UnityEngine.Debug.DrawLine( start, end, color, duration );
	}

	[Conditional("DEBUG")]
	public static void DrawLine( UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration, bool depthTest ) {
		if( isDebugBuild )
			UnityEngine.Debug.DrawLine( start, end, color, duration, depthTest );
	}
}
