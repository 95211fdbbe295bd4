/// <summary>
/// Two entry origins, level (1) and normal (2); no member is 0.
/// </summary>
public enum EnterLockRoleRrom
{ 
level=1,
normal=2
}
