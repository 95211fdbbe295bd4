/// <summary>
/// The three kinds of level; only their names are defined here.
/// </summary>
public enum LevelType
{
    Normal,
    Guid,
    TimeLimit
}
