// Stand-in for Sfs2X.Entities.Data.ISFSObject (SmartFoxServer 2X client): a typed key/value container.
namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        string[] GetKeys();
        SFSDataWrapper GetData(string key);
    }
}
