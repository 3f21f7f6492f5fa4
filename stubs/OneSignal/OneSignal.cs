// Stand-in for the OneSignal push SDK: it keeps the handler; there is no push server here, so nothing arrives.
using System.Collections.Generic;

public class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static NotificationReceived Handler { get; private set; }

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		Handler = inNotificationDelegate;
	}
}
