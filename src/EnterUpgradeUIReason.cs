/*
 * Reasons for opening the upgrade UI: Normal 0, Level_Model 1, Resurrect 2.
 */
using UnityEngine;

public enum EnterUpgradeUIReason
{

    Normal = 0,
    Level_Model=1,
    Resurrect=2
}
