// Stand-in for Sfs2X.Entities.Data.ISFSArray (SmartFoxServer 2X client): a typed list.
namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        int Size();
        bool IsNull(int index);
        object GetElementAt(int index);
        SFSDataWrapper GetWrappedElementAt(int index);
        string GetDump();

        void Add(SFSDataWrapper val);
        void AddNull();
        void AddBool(bool val);
        void AddByte(byte val);
        void AddShort(short val);
        void AddInt(int val);
        void AddLong(long val);
        void AddFloat(float val);
        void AddDouble(double val);
        void AddUtfString(string val);
        void AddBoolArray(bool[] val);
        void AddShortArray(short[] val);
        void AddIntArray(int[] val);
        void AddLongArray(long[] val);
        void AddFloatArray(float[] val);
        void AddDoubleArray(double[] val);
        void AddUtfStringArray(string[] val);
        void AddSFSArray(ISFSArray val);
        void AddSFSObject(ISFSObject val);

        bool GetBool(int index);
        byte GetByte(int index);
        short GetShort(int index);
        int GetInt(int index);
        long GetLong(int index);
        float GetFloat(int index);
        double GetDouble(int index);
        string GetUtfString(int index);
        bool[] GetBoolArray(int index);
        short[] GetShortArray(int index);
        int[] GetIntArray(int index);
        long[] GetLongArray(int index);
        float[] GetFloatArray(int index);
        double[] GetDoubleArray(int index);
        string[] GetUtfStringArray(int index);
        ISFSArray GetSFSArray(int index);
        ISFSObject GetSFSObject(int index);
    }
}
