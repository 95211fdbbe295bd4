/*
 * Fixed integer codes for consume positions: None is -1 and the rest run contiguously from 1 to
 * 20, so no member is 0.
 */
using UnityEngine;

public enum ConsumePosition
{
    None=-1,
    UnLock_Role=1,
    Unlock_Weapon=2,
    Upgrade_Role=3,
    Upgrade_Weapon=4,
    Buy_Prop=5, 
    Buy_Physical=6,
    Buy_Physical_Forever=7,
    Resurrect=8,
    Unlock_Level=9,
    OneKey_Role=10,
    OneKey_Weapon=11,
    Coin_Shop=12,
    Prop_Shop=13,
    Game_Run = 14,
    Lottery =15,
    Level_Star = 16,
    Note_Unlock_Role=17,
    Colelct_Weapon = 18,
    Game_Level_Resurrect = 19,
    Quick_MAX_UI = 20
}
