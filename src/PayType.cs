// none: paid with an in-game item (coin, diamond, fragment) or free; PayMoney: paid with real money (RMB, SMS and PAY are other names for it).
public enum PayType
{
    none,
    PayMoney,
    RMB = PayMoney,
    SMS = PayMoney,
    PAY = PayMoney
}
