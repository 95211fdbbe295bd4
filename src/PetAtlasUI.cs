/*
 * Lists pets by index on every enable: not owned, owned but its model not downloaded, or owned
 * with its level, checked in that order.
 */
using UnityEngine;

// the pet atlas: every pet with its level, or what is missing
public class PetAtlasUI : MonoBehaviour
{
    public const string Name = "PetAtlasPanel";
    public UILabel[] pets;

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        PetManager pmr = PetManager.SharedPetManager();
        for (int i = 0; i < pets.Length; i++)
        {
            // Label index i doubles as the pet id and the m_PetModels index.
            Item pet = pmr.GetPetItem(i);
            if (pet.Count <= 0) pets[i].text = pet.name + " 未拥有";
            else if (PetModelManager.SharedPetModelManager().m_PetModels[i] == null) pets[i].text = pet.name + " 未下载";
            else pets[i].text = pet.name + " LV." + pet.Level;
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
