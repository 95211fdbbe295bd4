/*
 * Integer request codes passed to PaymentManager and returned in payment results, grouped in
 * numeric blocks per purchase kind. Alias constants such as PAY_UNLOCK_ROLE or PAY_PET_MODULES
 * name the first code of a block. Each *_MODULES and *_MODULES_END pair marks an inclusive range
 * that a handler can test, as OnPayResult does for 230 to 250. A new code placed inside such a
 * range is picked up by that range's handler.
 */
using UnityEngine;

public class PayCodes
{
    //-----------------------1级列表------------------
    public const int PAY_UNLOCK_ROLE = PAY_UNLOCK_ROLE1;
    public const int PAY_UNLOCK_ROLE1 = 1;
    public const int PAY_UNLOCK_ROLE2 = 2;
    public const int PAY_UNLOCK_ROLE3 = 3;
    public const int PAY_UNLOCK_ROLE4 = 4;
    public const int PAY_UNLOCK_ROLE5 = 5;

    public const int PAY_UPGRADE_ROLE = PAY_UPGRADE_ROLE1_2;
    public const int PAY_UPGRADE_ROLE1_2 = 10;
    public const int PAY_UPGRADE_ROLE2_3 = 11;
    public const int PAY_UPGRADE_ROLE3_4 = 12;
    public const int PAY_UPGRADE_ROLE4_5 = 13;

    public const int PAY_QUICK_UPGRADE_ROLE = 20;

    public const int PAY_RESURRECT = 30;
    public const int PAY_RESURRECT_20 = 31;
    public const int PAY_RESURRECT_70 = 32;
    public const int PAY_RESURRECT_180 = 33;
    public const int PAY_RESURRECT_DIAMOND = 34;
    public const int PAY_BUY_PROP = 40;
    /// <summary>
    /// Shares the value 40 with PAY_BUY_PROP, so the two cannot be told apart in a result.
    /// </summary>
    public const int PAY_BUY_PROP_SHARK = 40;
    public const int PAY_BUY_PROP_MAGNET = 41;
    public const int PAY_BUY_PROP_SHIELD = 42;
    public const int PAY_BUY_PROP_SHARK_STORE = 43;
    public const int PAY_BUY_PROP_MAGNET_STORE = 44;
    public const int PAY_BUY_PROP_SHIELD_STORE = 45;
    public const int PAY_BUY_PROP_DOUBLE_COIN = 46;

    public const int PAY_GIFT_BOX = 50;

    public const int PAY_SHOP = 100;

    public const int PAY_SHOP_DOUBLE_COIN = 101;

    public const int PAY_LOTTERY = 130;

    public const int PAY_PET = PAY_CALL_PET;
    public const int PAY_CALL_PET = 140;
    public const int PAY_PET_GIFT = 141;

    public const int PAY_SKILL = 150;

    //宠物相关首
    public const int PAY_PET_MODULES = PAY_BUY_EGG_NORMAL;

    /// <summary>
    /// The pet block starts at 170, but only 170 to 176 are defined, leaving codes up to 220 inside
    /// the range.
    /// </summary>
    public const int PAY_BUY_EGG_NORMAL = 170;
    public const int PAY_BUY_FOOD1 = 171;
    public const int PAY_BUY_FOOD2 = 172;
    public const int PAY_BUY_PET_NET = 173;
    public const int PAY_EVOLUE_PET = 174;
    public const int PAY_EVOLUE_PET_SUPER = 175;
    public const int PAY_BUY_EGG_Super = 176;

    //宠物相关尾
    public const int PAY_PET_MODULES_END = 220;
    //闯关相关字段
    public const int PAY_GAME_LEVEL_MODULES = PAY_GAME_LEVEL_PHYSIC_COIN;
    /// <summary>
    /// Only 230 and 231 are defined in this block; BuyPermanentPhysical picks 230 for coins and 231
    /// otherwise.
    /// </summary>
    public const int PAY_GAME_LEVEL_PHYSIC_COIN = 230;
    public const int PAY_GAME_LEVEL_PHYSIC_DIAMOND = 231;
    public const int PAY_GAME_LEVEL_MODULES_END = 250;
    
}
