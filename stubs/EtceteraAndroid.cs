// EtceteraAndroid stand-in: the device plug-in can't run here, so this keeps what the scripts ask
// of it, the pending notifications and the movie, for the host to list.
using System.Collections.Generic;

public class EtceteraAndroid
{
	public enum ScalingMode
	{
		AspectFit
	}

	public class Notification
	{
		public long secondsFromNow;
		public string title, subtitle, tickerText;
	}

	public static readonly SortedDictionary<int, Notification> pendingNotifications = new SortedDictionary<int, Notification>();
	public static string movie;
	static int lastId;

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText)
	{
		pendingNotifications[++lastId] = new Notification { secondsFromNow = secondsFromNow, title = title, subtitle = subtitle, tickerText = tickerText };
		return lastId;
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		return scheduleNotification(secondsFromNow, title, subtitle, tickerText);
	}

	public static void cancelNotification(int notificationId)
	{
		pendingNotifications.Remove(notificationId);
	}

	public static void cancelAllNotifications()
	{
		pendingNotifications.Clear();
	}

	public static void playMovie(string pathOrUrl, int backgroundColor, bool showControls, ScalingMode scalingMode, bool closeOnTouch)
	{
		movie = pathOrUrl;
	}
}
