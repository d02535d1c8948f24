/*
 * Empty MonoBehaviour component marked with Skip and ScriptOrder(13); it defines no behavior.
 */
using Beebyte.Obfuscator;
using UnityEngine;

namespace Studio.BC
{
    [Skip]
    [ScriptOrder(13)]
    public class BCSkill : MonoBehaviour
    {
    }


}
