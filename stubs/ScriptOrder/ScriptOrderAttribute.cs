// Stand-in for ScriptOrderAttribute (a script execution-order marker): a plain attribute.
using System;

[AttributeUsage(AttributeTargets.Class)]
public class ScriptOrderAttribute : Attribute
{
    public ScriptOrderAttribute(int order)
    {
    }
}
