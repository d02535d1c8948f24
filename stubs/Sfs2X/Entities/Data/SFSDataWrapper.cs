// Stand-in for Sfs2X.Entities.Data.SFSDataWrapper (SmartFoxServer 2X client): a value with its SFSDataType code.
namespace Sfs2X.Entities.Data
{
    public class SFSDataWrapper
    {
        public SFSDataWrapper(int type, object data)
        {
            Type = type;
            Data = data;
        }

        public SFSDataWrapper(SFSDataType type, object data) : this((int)type, data)
        {
        }

        public int Type { get; }

        public object Data { get; }
    }
}
