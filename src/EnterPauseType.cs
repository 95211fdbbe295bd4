/// <summary>
/// Pause outcomes: PauseSuccess is 1, PauseFail is 2; no member is 0.
/// </summary>
public enum EnterPauseType
{
    PauseSuccess=1,
    PauseFail=2
}
