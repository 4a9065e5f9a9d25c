/// <summary>
/// OBMEREX_NotificationCenterで送る通知（送り主と名前と任意のデータ）
/// </summary>
public class Notification
{
	public UnityEngine.Component sender;
	public string name;
	/// <summary>
	/// Not set by the constructor; a sender assigns it afterwards when it needs to.
	/// </summary>
	public object data;

	public Notification(UnityEngine.Component aSender, string aName)
	{
		sender = aSender;
		name = aName;
	}
}
