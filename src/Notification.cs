/// <summary>
/// Values index NotificationCenter's listener array, so they must stay contiguous from zero.
/// </summary>
public enum NotificationType
{
	OnMatchesFound,
	OnRestartWithMoreTime,
	OnPause,
	OnEndCleanup,
	OnResume,
	OnPostGameStart,
	OnAfterIPodMiniInitialize,
	OnIconAppear,
	OnMapReplaceValue
}
	
public class Notification
{
	public NotificationType type;
	public object data;

	public Notification(NotificationType type)
	{
		this.type = type;
	}

	public Notification(NotificationType type, object userInfo)
	{
		this.type = type;
		data = userInfo;
	}
}
