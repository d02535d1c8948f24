/*
 * Event name strings passed to Firebase Analytics by the tracking components.
 */
using Studio;
public static class FirebaseEvent
{
    // Event
    public static string UserLogin = "user_login";
    public static string UserView = "user_view";
}
