// Drops of the run: the treasure boxes won in it.
public class ItemDropMgr
{
    public static int boxCount;

    public static void AddBox()
    {
        boxCount++;
    }
}
