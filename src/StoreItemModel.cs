/// <summary>
/// Display data for one store entry; the price is held as text.
/// </summary>
public class StoreItemModel
{
    public int ID;
    public string bigIconName;
    public string smallIconName;
    public string price;
    public string title;
    public string description;
    public string buttonIconName;
}
