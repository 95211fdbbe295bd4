using UnityEngine;

// opens a pet's egg: with its model there the pet comes out at once (true); otherwise the model is
// loaded first and the callback runs when it is there (false)
public class PetRewardManager
{
    public static PetRewardManager instance;

    public static PetRewardManager SharedPetRewardManager()
    {
        if (instance == null) instance = new PetRewardManager();
        return instance;
    }

    public bool OpenEgg(int petId, CallBack_Void callBack)
    {
        PetModelManager models = PetModelManager.SharedPetModelManager();
        if (models.m_PetModels[petId] != null)
        {
            callBack();
            return true;
        }
        GameObject.Find("Start").GetComponent<StartSceneCtrl>().StartCoroutine(models.Load(petId, callBack));
        return false;
    }
}
