// Stand-in for Sfs2X.Entities.Data.SFSDataWrapper (SmartFoxServer 2X client): a value with its SFSDataType code.
namespace Sfs2X.Entities.Data
{
    public class SFSDataWrapper
    {
        public SFSDataWrapper(SFSDataType type, object data)
        {
            Type = (int)type;
            Data = data;
        }

        public int Type { get; }

        public object Data { get; }
    }
}
