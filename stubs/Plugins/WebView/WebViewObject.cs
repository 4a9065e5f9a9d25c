// Stand-in for unity-webview's WebViewObject (gree/unity-webview, not served): a browser view that keeps its URL, margins and visibility and
// prints the page it is given; no page is loaded or drawn, so the page's messages come only as the native side sends them (CallFromJS).
using System;
using UnityEngine;

public partial class WebViewObject : MonoBehaviour
{
	Action<string> callback;

	public string Url { get; private set; }
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }
	public bool Visibility { get; private set; }

	// cb receives the messages that the page sends with Unity.call(msg)
	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
	}

	public void LoadURL(string url)
	{
		Url = url;
		Debug.Log("[WebViewObject] " + url);
	}

	// loads the URL with HTTP basic authentication (user id and password) and the app version
	public void LoadURLWithBasic(string url, string id, string password, string appVer)
	{
		LoadURL(url);
	}

	public void SetVisibility(bool v)
	{
		Visibility = v;
	}

	// no page runs here: the script has nothing to run in
	public void EvaluateJS(string js)
	{
	}

	// the native side's message to the web view's object: the text that the page sent with Unity.call(msg), handed to the callback
	public void CallFromJS(string message)
	{
		if (callback != null) callback(message);
	}
}
