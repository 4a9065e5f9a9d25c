namespace CynoLor
{
	//================================================================
	// tween direction
	//----------------------------------------------------------------
	public enum FTWEENSTYLE
	{
		FORWARD,	// from → to
		REVERSE,	// to → from
		/// <summary>
		/// PINGPONG reaches to at half of duration and is back at from at the end.
		/// </summary>
		PINGPONG,	// from → to → from (duration 동안)
	}
}
