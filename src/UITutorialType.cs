// Tower tutorial steps; GameRunUI shows step n for wave n.
public enum UITutorialType
{
    none = 0,
    Shoot = 1,
    missile = 2,
    bomb = 3,
    upgradeWeapon = 4
}
