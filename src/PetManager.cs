/*
 * Lazily created pet state: selection and the pet on board are plain fields, while ownership and
 * level live in ItemManager items and skill data in the PetConfig rows loaded once at
 * construction.
 */
using System.Collections.Generic;

// the five pets (ids 0 to 4) are items PET_ITEM_ID + id; their skills come from PetConfig
public class PetManager
{
    public const int PET_ITEM_ID = 1400;
    public const int PET_COUNT = 5;
    public static PetManager instance;

    public int m_OnBoatPetId = -1;
    public int m_SelectedPetId;
    public bool IsPetAtlasLoad;
    List<PetConfig> configs = new List<PetConfig>();

    public PetManager()
    {
        FileUtil.loadConfig("PetConfig", ref configs, null, false);
    }

    public static PetManager SharedPetManager()
    {
        if (instance == null) instance = new PetManager();
        return instance;
    }

    public Item GetPetItem(int petId)
    {
        // Pet 2 maps to item 1402.
        return ItemManager.instance.GetItem(PET_ITEM_ID + petId);
    }

    public PetAttribute GetPetAttribute(int petId)
    {
        // Combines the config row whose id matches with the pet item's level; with no matching
        // row, null is passed.
        return new PetAttribute(configs.Find(c => c.id == petId), GetPetItem(petId).Level);
    }

    public void SetSelectedPetId(int petId)
    {
        m_SelectedPetId = petId;
    }

    public void AddItem(int itemId, int num)
    {
        ItemManager.instance.AddItem(itemId, num);
    }
}
