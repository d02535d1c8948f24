// Stand-in for Sfs2X.Entities.SFSRoom (SmartFoxServer 2X client): the room a ROOM_JOIN reports.
namespace Sfs2X.Entities
{
    public class SFSRoom : Room
    {
        public SFSRoom(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }
    }
}
