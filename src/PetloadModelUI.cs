using UnityEngine;

/// <summary>
/// Offers to download every missing pet model; on completion it marks the pet atlas as loaded and
/// grants 2500 coins.
/// </summary>
public class PetloadModelUI : MonoBehaviour
{
    public static string Name = "LoadingPetModelPanel";

    public bool isShowProcessPanel;
    private PetModelManager pmm;

    void OnEnable()
    {
        pmm = PetModelManager.SharedPetModelManager();
    }

    public void OnOkBtnClick()
    {
        // Starts the download only if at least one model is missing. Otherwise nothing is left to
        // load: the offer closes and the atlas counts as loaded, with no download reward.
        for (int i = 0; i < pmm.m_PetModels.Length; ++i)
        {
            if (pmm.m_PetModels[i] == null)
            {
                UIManager.instance.HidePanel(Name);
                UIManager.instance.ShowPanel("LoadingAllPetAssetPanel", 500);
                PetModelManager.SharedPetModelManager().InitAllPetPrefabs(OnPetAtlas);
                return;
            }
        }
        UIManager.instance.HidePanel(Name);
        PetManager.SharedPetManager().IsPetAtlasLoad = true;
    }

    void OnPetAtlas() {
        UIManager.instance.HidePanel("LoadingAllPetAssetPanel");

        PetManager.SharedPetManager().IsPetAtlasLoad = true;
        ItemManager.instance.AddItem(ItemID.Coin, 2500);
        if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
        {
            // The atlas panel is refreshed only if it already exists; DontRequireReceiver avoids
            // an error when it has no Refresh.
            UIManager.instance.GetPanel(PetAtlasUI.Name).SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
