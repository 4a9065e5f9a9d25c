// Stand-in for NGUI's EventDelegate (Tasharen's NGUI asset, not served): a callback that NGUI's buttons and tweens run.
using System.Collections.Generic;

public partial class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	public bool oneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute()
	{
		if (mCallback == null) return ExecuteSerialized();
		mCallback();
		return true;
	}

	/// <summary>Makes the list hold only this callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Runs each delegate of the list; one-shot delegates are taken off it.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del.oneShot) list.Remove(del);
			del.Execute();
		}
	}
}
