/*
 * Parameter name strings for analytics events; UserStateView has the same text as the UserView
 * event name.
 */
using Studio;
public static class FirebaseParam
{
    // Param
    public static string LoginOs = "login_os";
    public static string UserLevel = "user_level";
    public static string UserStateView = "user_view";
    public static string UserFunction = "user_function";
    public static string UserViewTimeSpent = "user_view_time_spent";
}
