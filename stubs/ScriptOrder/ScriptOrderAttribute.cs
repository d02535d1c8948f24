// Stand-in for ScriptOrderAttribute (a script execution-order marker): a plain attribute holding the order.
using System;

[AttributeUsage(AttributeTargets.Class)]
public class ScriptOrderAttribute : Attribute
{
    public ScriptOrderAttribute(int order)
    {
        Order = order;
    }

    public int Order { get; }
}
