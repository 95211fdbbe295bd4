/// <summary>
/// Three coin purchase options, indexed 0 to 2 in declaration order.
/// </summary>
public enum BuyCoinType
{ 
Coin_10000=0,
Coin_30000=1,
Coin_60000=2
}
