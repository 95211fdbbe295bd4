using UnityEngine;

// covers the wait while one pet's model loads
public class LoadingPetAssetUI : MonoBehaviour
{
    public const string Name = "LoadingPetAssetPanel";
}
