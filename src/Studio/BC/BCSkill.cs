using BansheeGz.BGDatabase;
using Beebyte.Obfuscator;
using Core;
using CustomLib;
using Data;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Empty component; its attributes set its script execution order and exclude it from renaming.
    /// </summary>
    [Skip]
    [ScriptOrder(13)]
    public class BCSkill : MonoBehaviour
    {
    }


}
