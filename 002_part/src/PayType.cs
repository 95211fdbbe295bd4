// none: paid with an in-game item (coin, diamond, fragment) or free; the others are the real-money names the files test.
public enum PayType
{
    none,
    PayMoney,
    RMB = PayMoney,
    SMS = PayMoney,
    PAY = PayMoney
}
