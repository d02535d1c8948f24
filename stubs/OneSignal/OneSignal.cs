// Stand-in for OneSignal (OneSignal Unity SDK 2.x): no pushes; IdsAvailable answers with fixed ids on a later frame.
public class OneSignal
{
    private const string PlayerId = "standin-onesignal-player";
    private const string PushToken = "standin-onesignal-token";

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder();
    }

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        LeanTween.delayedCall(0f, () => inIdsAvailableDelegate(PlayerId, PushToken));
    }

    public class UnityBuilder
    {
        /// <summary>
        /// The handlers given here are dropped, so none is ever called; the OneSignal SDK keeps and
        /// calls them.
        /// </summary>
        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate) => this;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) => this;

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display) => this;

        public void EndInit()
        {
        }
    }
}
