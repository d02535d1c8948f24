// Stand-in for OSNotificationOpenedResult (OneSignal Unity SDK 2.x): an opened notification; the stand-in sends none.
public class OSNotificationOpenedResult
{
}
