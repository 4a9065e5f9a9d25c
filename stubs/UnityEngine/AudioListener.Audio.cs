// Part of the stand-in for UnityEngine.AudioListener (Unity engine, not rebuilt): no sound device, so what the listener hears is silence.
namespace UnityEngine
{
	public partial class AudioListener
	{
		/// <summary>The last output samples of the mix: all zero, as nothing is mixed here.</summary>
		public static void GetOutputData(float[] samples, int channel)
		{
			System.Array.Clear(samples, 0, samples.Length);
		}
	}
}
