/// <summary>
/// A callback with no arguments, run when an action completes.
/// </summary>
public delegate void CallBack_Void();
