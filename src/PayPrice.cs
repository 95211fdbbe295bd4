public class PayPrice
{
    public PayType payType = PayType.none;
    public int itemId;
    public int payNum;
    public int lessBuyNum;
    public float money;

    public PayPrice()
    {
    }

    // An item used as a price: pay its count of that item.
    public PayPrice(Item item)
    {
        itemId = item.itemId;
        payNum = item.Count;
        lessBuyNum = PayTools.Shortfall(itemId, payNum);
    }
}
