// Stand-in for Firebase.DynamicLinks.ReceivedDynamicLink (Firebase Unity SDK).
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        public ReceivedDynamicLink(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; }
    }
}
