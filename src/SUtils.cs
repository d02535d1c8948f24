using System;
using System.Collections.Generic;

public static class SUtils
{
    /// <summary>
    /// Boxes the ids for a request payload, e.g. [3, 5] gives a List&lt;object&gt; of 3 and 5.
    /// </summary>
    public static List<object> ToListObject(this List<int> list)
    {
        return list.ConvertAll(x => (object)x);
    }

    /// <summary>
    /// Seconds as "HH:mm:ss" with whole hours, e.g. 3725 gives "01:02:05".
    /// </summary>
    public static string GetTimeFormat(this int seconds)
    {
        var time = TimeSpan.FromSeconds(Math.Max(seconds, 0));
        return ((int)time.TotalHours).ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
    }
}
