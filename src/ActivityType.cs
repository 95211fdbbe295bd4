/// <summary>
/// Three activity kinds with Chinese-named members, valued 0, 1 and 2.
/// </summary>
public enum ActivityType
{ 
争霸赛=0,
玩具赛=1,
话费赛=2
}
