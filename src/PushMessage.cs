/// <summary>
/// One push offer: its level and position, its PushType, the target item id or degree, and the
/// price id.
/// </summary>
public class PushMessage
{
    public int levelId;
    public int position;
    public PushType pushType;
    public int itemIdOrDegree;
    public int priceId;
    public string positionDes;
}
