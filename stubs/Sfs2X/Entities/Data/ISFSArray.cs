// Stand-in for Sfs2X.Entities.Data.ISFSArray (SmartFoxServer 2X client): a typed list.
namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        int Size();
        SFSDataWrapper GetWrappedElementAt(int index);
    }
}
