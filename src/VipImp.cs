/*
 * Implements VipInterface callbacks for the UI: playing an idle animation on a shown model,
 * looking up a role model by item id, and refreshing the model-level panels after a VIP level
 * rise.
 */
using UnityEngine;

public class VipImp : VipInterface
{

    #region VipInterface 成员


    public void PlayUISelect(GameObject player)
    {
        // Each call adds a fresh UIAnimatorControl to the given object before playing idle 0.
        player.AddComponent<UIAnimatorControl>().PlayIdle(0);
    }
    #endregion

    #region VipInterface 成员


    public GameObject GetModelById(int id)
    {
        Item item = ItemManager.instance.GetItem(id);
        // Only items tagged "role" yield a model here; any other tag returns null.
        if (item.tag == "role")
        {
            return RoleManager.instance.getRoleModel(id);
        }else 
        return null;
    }

    #endregion

    #region VipInterface 成员


    public void OnVIPLevelUp()
    {
        GameObject ModelShow =  UIManager.instance.GetPanel("ModelLevelShowPanel");
       // Each panel is updated only when it exists and is currently active.
       if (ModelShow!=null && ModelShow.activeSelf)
       {
           ModelLevelShowMessage message = ModelLevelManager.instance.getLevelShowMessage();
           UI_ModelLevelShowPanel.instance.message = message;
           UI_ModelLevelShowPanel.instance.Flush();
       }

        GameObject ModelResult = UIManager.instance.GetPanel("ModelLevelResultPanel");
        if (ModelResult != null && ModelResult.activeSelf)
        {
            // The reward flag is cleared before the manager recomputes from the result panel.
            UI_ModelLevelResultPanel.instance.getNowLevelVIPReward = false;
            ModelLevelManager.instance.UpdateVIPFromResultPanle();
        }
    }

    #endregion
}
