// Stand-in for Sfs2X.Entities.Data.SFSObject (SmartFoxServer 2X client): holds each value with its type code.
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

        public static SFSObject NewInstance()
        {
            return new SFSObject();
        }

        public bool ContainsKey(string key) => data.ContainsKey(key);
        public string[] GetKeys() => data.Keys.ToArray();
        public SFSDataWrapper GetData(string key) => data.TryGetValue(key, out var w) ? w : null;
        public string GetDump() => Protocol.Wire.Dump(this);

        public void Put(string key, SFSDataWrapper val) => data[key] = val;
        public void PutNull(string key) => Put(key, new SFSDataWrapper(SFSDataType.NULL, null));
        public void PutBool(string key, bool val) => Put(key, new SFSDataWrapper(SFSDataType.BOOL, val));
        public void PutInt(string key, int val) => Put(key, new SFSDataWrapper(SFSDataType.INT, val));
        public void PutLong(string key, long val) => Put(key, new SFSDataWrapper(SFSDataType.LONG, val));
        public void PutDouble(string key, double val) => Put(key, new SFSDataWrapper(SFSDataType.DOUBLE, val));
        public void PutUtfString(string key, string val) => Put(key, new SFSDataWrapper(SFSDataType.UTF_STRING, val));
        public void PutSFSArray(string key, ISFSArray val) => Put(key, new SFSDataWrapper(SFSDataType.SFS_ARRAY, val));
        public void PutSFSObject(string key, ISFSObject val) => Put(key, new SFSDataWrapper(SFSDataType.SFS_OBJECT, val));

        public int GetInt(string key) => Get<int>(key);
        public string GetUtfString(string key) => Get<string>(key);
        public ISFSObject GetSFSObject(string key) => Get<ISFSObject>(key);

        // As in the real client, a missing key gives the default and a value of another type throws.
        private T Get<T>(string key) => data.TryGetValue(key, out var w) && w.Data != null ? (T)w.Data : default;
    }
}
