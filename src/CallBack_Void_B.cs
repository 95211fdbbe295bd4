/// <summary>
/// A callback that receives a single true or false result.
/// </summary>
public delegate void CallBack_Void_B(bool result);
