/// <summary>
/// Currency codes where Diamond and Peach share 1, and Coin and Apple share 2.
/// </summary>
public enum CurrencyType
{
    Coin=2,
    Diamond=1,
    Melon = 0,
    Peach = 1,
    Apple = 2,
    RMB = 3
}
