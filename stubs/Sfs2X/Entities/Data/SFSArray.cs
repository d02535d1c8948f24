// Stand-in for Sfs2X.Entities.Data.SFSArray (SmartFoxServer 2X client): holds each element with its type code.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

        public static SFSArray NewInstance()
        {
            return new SFSArray();
        }

        public int Size() => data.Count;
        public SFSDataWrapper GetWrappedElementAt(int index) => data[index];

        public void Add(SFSDataWrapper val) => data.Add(val);
    }
}
