/*
 * Subclasses BCItemView without adding members, so it behaves exactly like BCItemView.
 */
using UnityEngine;
using Studio.BC;

namespace Studio.BC
{
    public class BCGunItemView : BCItemView
    {

    }
}
