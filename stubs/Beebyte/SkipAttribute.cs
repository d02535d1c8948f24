// Stand-in for Beebyte.Obfuscator.SkipAttribute (Beebyte Obfuscator): a plain marker.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipAttribute : Attribute
    {
    }
}
