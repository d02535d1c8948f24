// Stand-in for OneSignal (OneSignal Unity SDK 2.x): no pushes; IdsAvailable answers with fixed ids on a later frame.
public class OneSignal
{
    public const string PlayerId = "standin-onesignal-player";
    public const string PushToken = "standin-onesignal-token";

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder();
    }

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        LeanTween.delayedCall(0f, () => inIdsAvailableDelegate(PlayerId, PushToken));
    }

    public class UnityBuilder
    {
        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate) => this;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) => this;

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display) => this;

        public void EndInit()
        {
        }
    }
}
