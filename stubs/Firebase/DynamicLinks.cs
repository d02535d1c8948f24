// Stand-in for Firebase.DynamicLinks.DynamicLinks (Firebase Unity SDK): the host raises a link with Receive.
using System;

namespace Firebase.DynamicLinks
{
    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        public static void Receive(string url)
        {
            DynamicLinkReceived?.Invoke(null, new ReceivedDynamicLinkEventArgs(new ReceivedDynamicLink(new Uri(url))));
        }
    }
}
