/*
 * Lists the easing curves in the order of FMath.tweenCallbacks, so each member's int value is its
 * index there; reordering the members changes which curve is used.
 */
namespace CynoLor
{
	//================================================================
	// tween easing (FMath.tweenCallbacksの並び)
	//----------------------------------------------------------------
	public enum FTWEENTYPE
	{
		LINEAR,

		EASEIN_QUAD,
		EASEOUT_QUAD,
		EASEINOUT_QUAD,

		EASEIN_QUBIC,
		EASEOUT_QUBIC,
		EASEINOUT_QUBIC,

		EASEIN_QUARTIC,
		EASEOUT_QUARTIC,
		EASEINOUT_QUARTIC,

		EASEIN_QUINTIC,
		EASEOUT_QUINTIC,
		EASEINOUT_QUINTIC,

		EASEIN_BACK,
		EASEOUT_BACK,
		EASEINOUT_BACK,

		SIN,
		SININ,
		SINOUT,
	}
}
