// Stand-in for Beebyte.Obfuscator.SkipRenameAttribute (Beebyte Obfuscator): a plain marker.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipRenameAttribute : Attribute
    {
    }
}
