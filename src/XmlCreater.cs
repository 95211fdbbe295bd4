/*
 * Context-menu actions that rewrite configuration files from data already loaded in managers. Each
 * action sets one field on every loaded entry to a fixed value, then writes the whole list through
 * FileUtil.writeConfigToFile under its config name. The lazy instance property creates a hosting
 * GameObject on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Saving;

public class XmlCreater: MonoBehaviour
{

    private const string tipConfigName = "LevelModelTipConfig";
    public static XmlCreater _instance;
    public void Initialize()
    {
    }

    /// <summary>
    /// Created on a GameObject of its own, since a MonoBehaviour made with new is not a live
    /// object.
    /// </summary>
    public static XmlCreater instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("XmlCreater").AddComponent<XmlCreater>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Context-menu entries run from the component's inspector menu.
    /// </summary>
    [ContextMenu("创建装备配置")]
    private void CreateEquipConfig()
    {
        List<EquipmentConfig> datas = EquipmentManager.instance.equips;

        for (int i = 0; i < datas.Count; i++)
        {
            // Every equipment entry gets the same model path, replacing whatever it held.
            datas[i].levelsModel = "Players/Equip/Equip_1";
        }

        FileUtil.writeConfigToFile<List<EquipmentConfig>>("EquipmentConfig", datas, false);
    }

    [ContextMenu("生成剧情配置文件")]
    public void CreateStoryConfig()
    {
        List<StoryConfig> datas = StoryManager.instance.scs;
        for (int i = 0; i < datas.Count; i++)
        {
            // Every story entry gets the same fixed role name before the list is written.
            datas[i].RoleName = "泰罗·奥特曼";
        }
        FileUtil.writeConfigToFile<List<StoryConfig>>("StoryConfig", datas, false);
    }

    [ContextMenu("生成在线奖励文件")]
    public void CreateOnlineRewardConfig()
    {
        List<OnlineRewardData> datas = Online_Reward_Mananger.instance.rewardDatas;

        for (int i = 0; i < datas.Count; i++)
        {
            // Every reward entry ends up with priceID 3 before being written.
            datas[i].priceID = 3;
        }
        FileUtil.writeConfigToFile<List<OnlineRewardData>>("Online_Reward_Config", datas, false);
    }
}
