// Stand-in for Sfs2X.Entities.User (SmartFoxServer 2X client).
namespace Sfs2X.Entities
{
    public interface User
    {
        int Id { get; }
    }
}
