// Stand-in for Sfs2X.Entities.Variables.UserVariable (SmartFoxServer 2X client).
namespace Sfs2X.Entities.Variables
{
    public interface UserVariable
    {
        string Name { get; }

        object Value { get; }
    }
}
