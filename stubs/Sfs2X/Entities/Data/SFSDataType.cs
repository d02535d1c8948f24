// Stand-in for Sfs2X.Entities.Data.SFSDataType (SmartFoxServer 2X client): the type codes of SFSObject values.
namespace Sfs2X.Entities.Data
{
    public enum SFSDataType
    {
        NULL = 0,
        BOOL = 1,
        BYTE = 2,
        SHORT = 3,
        INT = 4,
        LONG = 5,
        FLOAT = 6,
        DOUBLE = 7,
        UTF_STRING = 8,
        SFS_ARRAY = 17,
        SFS_OBJECT = 18
    }
}
