// Stand-in for Sfs2X.Requests.SetUserVariablesRequest (SmartFoxServer 2X client): sends each variable with its type.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
    public class SetUserVariablesRequest : BaseRequest
    {
        public SetUserVariablesRequest(ICollection<UserVariable> userVariables) : base("uvars")
        {
            var vars = new SFSObject();
            foreach (var v in userVariables)
            {
                switch (v.Value)
                {
                    case null: vars.PutNull(v.Name); break;
                    case bool b: vars.PutBool(v.Name, b); break;
                    case int i: vars.PutInt(v.Name, i); break;
                    case double d: vars.PutDouble(v.Name, d); break;
                    case string s: vars.PutUtfString(v.Name, s); break;
                    case ISFSObject o: vars.PutSFSObject(v.Name, o); break;
                    case ISFSArray a: vars.PutSFSArray(v.Name, a); break;
                    default: throw new ArgumentException("Unsupported user variable type: " + v.Value.GetType());
                }
            }
            Fields.PutSFSObject("vars", vars);
        }
    }
}
