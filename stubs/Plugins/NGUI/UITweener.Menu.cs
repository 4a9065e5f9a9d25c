// Stand-in for NGUI's UITweener (Tasharen's NGUI asset, not served): playing forward (the default) and in reverse.
public abstract partial class UITweener
{
	public void Play() { Play(true); }

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }
}
