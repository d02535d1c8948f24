// Stand-in for Sfs2X.Entities.Variables.SFSUserVariable (SmartFoxServer 2X client).
namespace Sfs2X.Entities.Variables
{
    public class SFSUserVariable : UserVariable
    {
        public SFSUserVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
