// Stand-in for the native OS dialog plugin (DialogManagerPlugin: a device bridge to iOS/Android alert dialogs, not rebuilt):
// no OS dialog can be shown here, so the dialog is only kept as the last one asked for, and no answer ever comes.
using System;

public partial class DialogManagerPlugin
{
	public static DialogManagerPlugin Instance { get; } = new DialogManagerPlugin();

	public string lastMessage { get; private set; }

	public void SetLabel(string decide, string cancel, string close) { }

	public void ShowSubmitDialog(string message, Action<bool> callback) { lastMessage = message; }

	public void ShowSelectDialog(string message, Action<bool> callback) { lastMessage = message; }
}
