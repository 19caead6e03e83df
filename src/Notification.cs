/// <summary>
/// Carries a notification's type and optional payload from NotificationCenter.Post to each
/// listener.
/// </summary>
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
