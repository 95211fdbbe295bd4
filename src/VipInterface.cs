/*
 * Hooks that VipManager forwards PlayUISelect to and calls after each level-up.
 */
using UnityEngine;

public interface VipInterface
{
    void PlayUISelect(GameObject player);
    GameObject GetModelById(int id);
    void OnVIPLevelUp();
}
