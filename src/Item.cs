// one item: definition row fields from config/items/*.json; Count/Level are the player's (ItemManager keeps them)
public class Item
{
    public int itemId;
    public string name;
    public string tag;
    public string spriteName;
    public int quality;
    public string description;
    public int price;
    public int Count;
    public int Level;

    public Item Clone()
    {
        return (Item)MemberwiseClone();
    }
}
