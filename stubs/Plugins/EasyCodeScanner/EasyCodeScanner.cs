// Stand-in for Easy Code Scanner's EasyCodeScanner (a barcode/QR scanner asset, not served): there is no camera on this machine, so the scanner opens and closes at once without reading a code.
using System;

public partial class EasyCodeScanner
{
	// No camera: no code is ever read, so these two never fire.
#pragma warning disable 67
	public static event Action<string> OnScannerMessage;
	public static event Action<string> OnScannerEvent;
	public static event Action<string> OnDecoderMessage;
#pragma warning restore 67

	private static bool initialized;

	public static void Initialize()
	{
		initialized = true;
	}

	public static void launchScanner(bool showUI, string defaultTxt, int symbol, bool forceLandscape)
	{
		if (!initialized)
		{
			return;
		}
		if (OnScannerEvent != null)
		{
			OnScannerEvent("EVENT_OPENED");
			OnScannerEvent("EVENT_CLOSED");
		}
	}
}
