/// <summary>
/// Three activity states with Chinese-named members, valued 0, 1 and 2.
/// </summary>
public enum ActivityStatus
{
    开启= 0,
    未开启=1,
    已过期 = 2
}
