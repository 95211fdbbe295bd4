using System.Collections.Generic;

// a task of config/roles_task.json: offered once the level is cleared, its gift bought with priceId
public class UITaskMessage
{
    public int taskId;
    public int level;
    public string taskDes;
    public string giftPanelMessage;
    public int priceId;
    public List<int> rewardIds;
    public List<int> rewardNums;
    public List<Item> packages;
}
