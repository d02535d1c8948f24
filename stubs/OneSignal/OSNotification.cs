// Stand-in for OSNotification (OneSignal Unity SDK 2.x): a received notification; the stand-in sends none.
public class OSNotification
{
}
