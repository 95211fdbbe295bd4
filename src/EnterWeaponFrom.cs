/*
 * None is 0 and Normal is 1 by implicit numbering; WeaponUI.Show defaults to Normal.
 */
using UnityEngine;

public enum EnterWeaponFrom
{
    None,
    Normal
}
