/// <summary>
/// A callback that receives a result flag, a charge id and a count.
/// </summary>
public delegate void CallBack_Void_BII(bool result, int chargeId, int num);
