/*
 * Shows the versus screen for the player and the current opponent, then moves on to the game
 * scene. Show opens the panel, and ShowPage reads both role ids, fills each side's name, fight
 * value and rank, and places both role models. Three seconds later ClosePage destroys the models,
 * hides the panel and loads the game scene.
 */
using UnityEngine;
using LitJson;

public class UIActivityVSPanel : MonoBehaviour {

    private const string Name = "ActivityVSPanel";
    private static UIActivityVSPanel instance;

    public UIActivityVSPropertyInfo mSelfData;
    public UIActivityVSPropertyInfo mOhterData;
    public Transform tranSelfModel;
    public Transform tranOhterModel;
    private int curRoleId;
    private int otherRoleId;

    private GameObject rlSelfModel;
    private GameObject rlOtherModel;

    private void Awake() {
        instance = this;
    }

    public static void Show() {
        UIManager.instance.ShowPanel(Name, 0);
        instance.ShowPage();
    }

    public void ShowPage() {
        curRoleId = GameDataManager.getCurrentRoleId();
        otherRoleId = GameDataManager.getVali(G_DataType.VSPK_ENEMY_ID);
        RefreshPage();
        // ClosePage is called by name through Invoke, 3 seconds after the page is filled.
        Invoke("ClosePage", 3f);
    }

    public void RefreshPage() {
        ActivityRankItem selfItem = UIActivityManager.Instance.GetSelfRankData();
        ActivityRankItem otherItem = UIActivityManager.Instance.GetRankData(otherRoleId);
        FillProperty(selfItem, mSelfData);
        FillProperty(otherItem, mOhterData);
        rlSelfModel = FillRoleModel(tranSelfModel, curRoleId, true);
        // The opponent's model comes from the enemy avatar id, while its rank data comes from the
        // enemy id.
        rlOtherModel = FillRoleModel(tranOhterModel, GameDataManager.getVali(G_DataType.VSPK_ENEMY_AVATER_ID), false);
    }

    private GameObject FillRoleModel(Transform tran, int roleId, bool isSelf) {
        GameObject go = RoleManager.instance.getRoleModel(roleId);
        NGUITools.SetLayer(go, LayerMask.NameToLayer("UI"));
        go.transform.parent = tran;
        // The model is turned 180 degrees about Y, centred under tran, scaled by 150 and put on
        // the UI layer.
        go.transform.localEulerAngles = new Vector3(0, 180, 0);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = 150 * Vector3.one;
        UIAnimatorControl animatorControl = go.AddComponent<UIAnimatorControl>();
        if (animatorControl != null) {
            animatorControl.PlaySelect(roleId - 100, isSelf, true);
        }
        return go;
    }

    private void FillProperty(ActivityRankItem item, UIActivityVSPropertyInfo ui) {
        // item is used without a null check, so both rank entries must exist.
        ui.labName.text = item.nickName;
        // Each side shows its own player's fight value.
        ui.labAttack.text = "" + item.fightValue;
        // A rank of 99999999 marks an unranked player and shows placeholder text.
        ui.labRank.text = item.rank == 99999999 ? "暂无":""+item.rank;
    }

    private void ClosePage() {
        Destroy(rlSelfModel);
        Destroy(rlOtherModel);
        UIManager.instance.HidePanel(Name, true);
        LTUIInterface.instance.GotoGameScene();
    }
}

[System.Serializable]
public class UIActivityVSPropertyInfo {
    public UILabel labName;
    public UILabel labAttack;
    public UILabel labRank;
}
