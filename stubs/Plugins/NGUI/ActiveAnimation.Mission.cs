// Stand-in for NGUI's ActiveAnimation (Tasharen's NGUI asset, not served): Finish, which puts the clip at its end; clips here are done as soon as they play, so nothing moves.
public partial class ActiveAnimation
{
	public void Finish() { }
}
