/*
 * Routes notifications by type through a static table of multicast delegates, with one slot for
 * each NotificationType value. Listeners subscribe and unsubscribe per type. Post wraps a type and
 * optional payload in a Notification and calls every subscriber of that type synchronously. Reset
 * drops all subscriptions at once.
 */
using System;

public delegate void OnNotificationDelegate(Notification note);

public class NotificationCenter
{
    /// <summary>
    /// Indexed by the enum's integer value, so NotificationType values must run from zero to one
    /// less than the member count; a slot stays null while nobody listens to that type.
    /// </summary>
    private static OnNotificationDelegate[] listeners =
        new OnNotificationDelegate[Enum.GetValues(typeof(NotificationType)).Length];

    public static void AddListener(OnNotificationDelegate newListenerDelegate, NotificationType type)
    {
        var index = (int)type;
        listeners[index] += newListenerDelegate;
    }

    public static void RemoveListener(OnNotificationDelegate listenerDelegate, NotificationType type)
    {
        var index = (int)type;
        listeners[index] -= listenerDelegate;
    }

    public static void Post(NotificationType type)
    {
        Post(new Notification(type));
    }

    public static int GetListenerCount(NotificationType notType)
    {
        var listener = listeners[(int)notType];
        // Removing the last subscriber leaves the slot null again, which this reports as zero.
        return listener == null ? 0 : listener.GetInvocationList().Length;
    }

    public static void Post(NotificationType type, object dataObject)
    {
        Post(new Notification(type, dataObject));
    }

    public static void Reset()
    {
        listeners = new OnNotificationDelegate[Enum.GetValues(typeof(NotificationType)).Length];
    }

    public static void Post(Notification note)
    {
        var index = (int)note.type;

        if (listeners[index] != null)
        {
            // Subscribers run in the order they were added; an exception thrown by one stops the
            // rest from being called.
            listeners[index](note);
        }
    }
}
