/*
 * Constant display strings: two prompt texts for the resurrect UI and three sprite names for the
 * game-run UI.
 */
using UnityEngine;

public class WordConfig
{
    public const string  RESURRECTUI_UPGRADE_TIP = "人家需要更厉害的船啦！";
    public const string RESURRECTUI_RESURRECT_TIP = "动感超人，快救救我！";

    public const string GAMERUNUI_BINGGANHE_SPRITENAME="binggan";
    public const string GAMERUNUI_HANBAO_SPRITENAME = "hanbao";
    public const string GAMERUNUI_XUEGAO_SPRITENAME = "xuegao";
}
