// Stand-in for Easy Code Scanner's EasyCodeScanner (a barcode/QR scanner asset, not served): there is no camera on this machine, so the scanner opens and closes at once without reading a code,
// unless a test's own call put the code to read in testCode.
using System;

public partial class EasyCodeScanner
{
#pragma warning disable 67
	public static event Action<string> OnScannerMessage;
	public static event Action<string> OnScannerEvent;
	public static event Action<string> OnDecoderMessage;
#pragma warning restore 67

	/// <summary>Test hook, set only by tests: the code that the next scan reads. Null: nothing is read.</summary>
	public static string testCode;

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
		}
		if (testCode != null && OnScannerMessage != null)
		{
			string code = testCode;
			testCode = null;
			OnScannerMessage(code);
		}
		if (OnScannerEvent != null)
		{
			OnScannerEvent("EVENT_CLOSED");
		}
	}
}
