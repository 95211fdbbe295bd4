/*
 * Shows the weapon's current level model at gunPos and destroys any earlier one. PlayUpgrade
 * reloads the model for the id last given to PlayAni, then shows the effect for one second.
 * Cancelling the pending hide first means a second upgrade restarts that second.
 */
using UnityEngine;

// the driver model holding the shown weapon; an upgrade replaces the gun and flashes the effect
public class WeaponDriver : MonoBehaviour
{
    public Transform gunPos;
    public GameObject upgradeEffect;
    int weaponId;
    GameObject gun;

    public void PlayAni(int weaponId)
    {
        this.weaponId = weaponId;
        if (gun != null) Destroy(gun);
        gun = UIWeaponManager.instance.GetLevelModel(UIWeaponManager.instance.GetWeaponLevel(weaponId));
        gun.transform.parent = gunPos;
        gun.transform.localPosition = Vector3.zero;
        gun.transform.localRotation = Quaternion.identity;
    }

    public void PlayUpgrade()
    {
        PlayAni(weaponId);
        upgradeEffect.SetActive(true);
        CancelInvoke("HideEffect");
        Invoke("HideEffect", 1f);
    }

    void HideEffect()
    {
        upgradeEffect.SetActive(false);
    }
}
