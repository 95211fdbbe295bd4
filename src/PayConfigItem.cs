/// <summary>
/// One price row from the pay JSON files, keyed by id.
/// </summary>
public class PayConfigItem
{
    public int id;
    public int priceInCoin;
    public int priceInDiamond;
    public float priceInMoney;
    public int buyInFragmentId;
    public int priceInFragment;
    public int priceInLess;
}
