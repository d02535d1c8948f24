// Stand-in for Sfs2X.Entities.Room (SmartFoxServer 2X client).
namespace Sfs2X.Entities
{
    public interface Room
    {
        int Id { get; }

        string Name { get; }
    }
}
