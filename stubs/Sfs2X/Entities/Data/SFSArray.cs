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
        public bool IsNull(int index) => data[index].Data == null;
        public object GetElementAt(int index) => data[index].Data;
        public SFSDataWrapper GetWrappedElementAt(int index) => data[index];
        public string GetDump() => Protocol.Wire.Dump(this);

        public void Add(SFSDataWrapper val) => data.Add(val);
        public void AddNull() => Add(new SFSDataWrapper(SFSDataType.NULL, null));
        public void AddBool(bool val) => Add(new SFSDataWrapper(SFSDataType.BOOL, val));
        public void AddByte(byte val) => Add(new SFSDataWrapper(SFSDataType.BYTE, val));
        public void AddShort(short val) => Add(new SFSDataWrapper(SFSDataType.SHORT, val));
        public void AddInt(int val) => Add(new SFSDataWrapper(SFSDataType.INT, val));
        public void AddLong(long val) => Add(new SFSDataWrapper(SFSDataType.LONG, val));
        public void AddFloat(float val) => Add(new SFSDataWrapper(SFSDataType.FLOAT, val));
        public void AddDouble(double val) => Add(new SFSDataWrapper(SFSDataType.DOUBLE, val));
        public void AddUtfString(string val) => Add(new SFSDataWrapper(SFSDataType.UTF_STRING, val));
        public void AddBoolArray(bool[] val) => Add(new SFSDataWrapper(SFSDataType.BOOL_ARRAY, val));
        public void AddShortArray(short[] val) => Add(new SFSDataWrapper(SFSDataType.SHORT_ARRAY, val));
        public void AddIntArray(int[] val) => Add(new SFSDataWrapper(SFSDataType.INT_ARRAY, val));
        public void AddLongArray(long[] val) => Add(new SFSDataWrapper(SFSDataType.LONG_ARRAY, val));
        public void AddFloatArray(float[] val) => Add(new SFSDataWrapper(SFSDataType.FLOAT_ARRAY, val));
        public void AddDoubleArray(double[] val) => Add(new SFSDataWrapper(SFSDataType.DOUBLE_ARRAY, val));
        public void AddUtfStringArray(string[] val) => Add(new SFSDataWrapper(SFSDataType.UTF_STRING_ARRAY, val));
        public void AddSFSArray(ISFSArray val) => Add(new SFSDataWrapper(SFSDataType.SFS_ARRAY, val));
        public void AddSFSObject(ISFSObject val) => Add(new SFSDataWrapper(SFSDataType.SFS_OBJECT, val));

        public bool GetBool(int index) => (bool)data[index].Data;
        public byte GetByte(int index) => (byte)data[index].Data;
        public short GetShort(int index) => (short)data[index].Data;
        public int GetInt(int index) => (int)data[index].Data;
        public long GetLong(int index) => (long)data[index].Data;
        public float GetFloat(int index) => (float)data[index].Data;
        public double GetDouble(int index) => (double)data[index].Data;
        public string GetUtfString(int index) => (string)data[index].Data;
        public bool[] GetBoolArray(int index) => (bool[])data[index].Data;
        public short[] GetShortArray(int index) => (short[])data[index].Data;
        public int[] GetIntArray(int index) => (int[])data[index].Data;
        public long[] GetLongArray(int index) => (long[])data[index].Data;
        public float[] GetFloatArray(int index) => (float[])data[index].Data;
        public double[] GetDoubleArray(int index) => (double[])data[index].Data;
        public string[] GetUtfStringArray(int index) => (string[])data[index].Data;
        public ISFSArray GetSFSArray(int index) => (ISFSArray)data[index].Data;
        public ISFSObject GetSFSObject(int index) => (ISFSObject)data[index].Data;
    }
}
