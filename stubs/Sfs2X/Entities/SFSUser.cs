// Stand-in for Sfs2X.Entities.SFSUser (SmartFoxServer 2X client): the sender a PRIVATE_MESSAGE reports.
namespace Sfs2X.Entities
{
    public class SFSUser : User
    {
        public SFSUser(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
