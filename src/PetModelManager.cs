using System.Collections;
using UnityEngine;

// the pet models are downloaded assets: none is there until it is loaded; a loaded one is kept in the
// saved data and loaded again at start
public class PetModelManager
{
    public static PetModelManager instance;
    public GameObject[] m_PetModels = new GameObject[PetManager.PET_COUNT];

    public PetModelManager()
    {
        for (int i = 0; i < m_PetModels.Length; i++)
        {
            if (PlayerUtils.GetInt("PetModelLoaded" + i, 0) == 1) m_PetModels[i] = Resources.Load<GameObject>("Models/Pet/pet" + i);
        }
    }

    public static PetModelManager SharedPetModelManager()
    {
        if (instance == null) instance = new PetModelManager();
        return instance;
    }

    public void InitAllPetPrefabs(CallBack_Void callBack)
    {
        GameObject.Find("Start").GetComponent<StartSceneCtrl>().StartCoroutine(Load(-1, callBack));
    }

    // loads one model a frame (petId -1: every missing one), then calls back
    public IEnumerator Load(int petId, CallBack_Void callBack)
    {
        for (int i = 0; i < m_PetModels.Length; i++)
        {
            if ((petId == -1 || petId == i) && m_PetModels[i] == null)
            {
                yield return null;
                m_PetModels[i] = Resources.Load<GameObject>("Models/Pet/pet" + i);
                PlayerUtils.Save("PetModelLoaded" + i, 1);
            }
        }
        if (callBack != null) callBack();
    }
}
