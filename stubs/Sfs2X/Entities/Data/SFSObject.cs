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
        public bool IsNull(string key) => !data.TryGetValue(key, out var w) || w.Data == null;
        public string[] GetKeys() => data.Keys.ToArray();
        public int Size() => data.Count;
        public SFSDataWrapper GetData(string key) => data.TryGetValue(key, out var w) ? w : null;
        public string GetDump() => Protocol.Wire.Dump(this);

        public void Put(string key, SFSDataWrapper val) => data[key] = val;
        public void PutNull(string key) => Put(key, new SFSDataWrapper(SFSDataType.NULL, null));
        public void PutBool(string key, bool val) => Put(key, new SFSDataWrapper(SFSDataType.BOOL, val));
        public void PutByte(string key, byte val) => Put(key, new SFSDataWrapper(SFSDataType.BYTE, val));
        public void PutShort(string key, short val) => Put(key, new SFSDataWrapper(SFSDataType.SHORT, val));
        public void PutInt(string key, int val) => Put(key, new SFSDataWrapper(SFSDataType.INT, val));
        public void PutLong(string key, long val) => Put(key, new SFSDataWrapper(SFSDataType.LONG, val));
        public void PutFloat(string key, float val) => Put(key, new SFSDataWrapper(SFSDataType.FLOAT, val));
        public void PutDouble(string key, double val) => Put(key, new SFSDataWrapper(SFSDataType.DOUBLE, val));
        public void PutUtfString(string key, string val) => Put(key, new SFSDataWrapper(SFSDataType.UTF_STRING, val));
        public void PutBoolArray(string key, bool[] val) => Put(key, new SFSDataWrapper(SFSDataType.BOOL_ARRAY, val));
        public void PutShortArray(string key, short[] val) => Put(key, new SFSDataWrapper(SFSDataType.SHORT_ARRAY, val));
        public void PutIntArray(string key, int[] val) => Put(key, new SFSDataWrapper(SFSDataType.INT_ARRAY, val));
        public void PutLongArray(string key, long[] val) => Put(key, new SFSDataWrapper(SFSDataType.LONG_ARRAY, val));
        public void PutFloatArray(string key, float[] val) => Put(key, new SFSDataWrapper(SFSDataType.FLOAT_ARRAY, val));
        public void PutDoubleArray(string key, double[] val) => Put(key, new SFSDataWrapper(SFSDataType.DOUBLE_ARRAY, val));
        public void PutUtfStringArray(string key, string[] val) => Put(key, new SFSDataWrapper(SFSDataType.UTF_STRING_ARRAY, val));
        public void PutSFSArray(string key, ISFSArray val) => Put(key, new SFSDataWrapper(SFSDataType.SFS_ARRAY, val));
        public void PutSFSObject(string key, ISFSObject val) => Put(key, new SFSDataWrapper(SFSDataType.SFS_OBJECT, val));

        public bool GetBool(string key) => Get<bool>(key);
        public byte GetByte(string key) => Get<byte>(key);
        public short GetShort(string key) => Get<short>(key);
        public int GetInt(string key) => Get<int>(key);
        public long GetLong(string key) => Get<long>(key);
        public float GetFloat(string key) => Get<float>(key);
        public double GetDouble(string key) => Get<double>(key);
        public string GetUtfString(string key) => Get<string>(key);
        public bool[] GetBoolArray(string key) => Get<bool[]>(key);
        public short[] GetShortArray(string key) => Get<short[]>(key);
        public int[] GetIntArray(string key) => Get<int[]>(key);
        public long[] GetLongArray(string key) => Get<long[]>(key);
        public float[] GetFloatArray(string key) => Get<float[]>(key);
        public double[] GetDoubleArray(string key) => Get<double[]>(key);
        public string[] GetUtfStringArray(string key) => Get<string[]>(key);
        public ISFSArray GetSFSArray(string key) => Get<ISFSArray>(key);
        public ISFSObject GetSFSObject(string key) => Get<ISFSObject>(key);

        // As in the real client, a missing key gives the default and a value of another type throws.
        private T Get<T>(string key) => data.TryGetValue(key, out var w) && w.Data != null ? (T)w.Data : default;
    }
}
