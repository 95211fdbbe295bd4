/*
 * A panel that refills its name and level labels from the pet manager's selected pet each time it
 * is enabled; closing hides it by its Name.
 */
using UnityEngine;

// shows the selected pet
public class CheckPetUI : MonoBehaviour
{
    public const string Name = "CheckPetPanel";
    public UILabel petName;
    public UILabel petLevel;

    void OnEnable()
    {
        Item pet = PetManager.SharedPetManager().GetPetItem(PetManager.SharedPetManager().m_SelectedPetId);
        petName.text = pet.name;
        petLevel.text = "LV." + pet.Level;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
