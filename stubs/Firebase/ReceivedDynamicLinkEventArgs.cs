// Stand-in for Firebase.DynamicLinks.ReceivedDynamicLinkEventArgs (Firebase Unity SDK).
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLinkEventArgs(ReceivedDynamicLink link)
        {
            ReceivedDynamicLink = link;
        }

        public ReceivedDynamicLink ReceivedDynamicLink { get; }
    }
}
