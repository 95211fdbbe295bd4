/*
 * Loads tasks once and builds each task's reward items from the parallel rewardIds and rewardNums
 * lists. GetCurTaskMessage picks the first unfinished task, in config order, whose level is
 * cleared. BuyTask pays in one of three ways. Finish marks the task done in PlayerPrefs, grants
 * the rewards, lists them in a tip and sends UITaskChangeEvent.
 */
using System.Collections.Generic;
using UnityEngine;

// tasks by level; a bought task is done (PlayerPrefs) and UITaskChangeEvent tells the screens
public class UITaskManager
{
    public static UITaskManager instance;
    List<UITaskMessage> tasks = new List<UITaskMessage>();

    public UITaskManager()
    {
        FileUtil.loadConfig("roles_task", ref tasks, null);
        foreach (UITaskMessage t in tasks)
        {
            t.packages = new List<Item>();
            // Index i pairs the two lists, so rewardNums must be at least as long as rewardIds.
            for (int i = 0; i < t.rewardIds.Count; i++)
                t.packages.Add(ItemManager.instance.CloneItem(t.rewardIds[i], t.rewardNums[i]));
        }
    }

    public bool IsTaskDone(int taskId)
    {
        return PlayerPrefs.GetInt("task_done_" + taskId, 0) == 1;
    }

    // the first task not done whose level is cleared; null when there is none
    public UITaskMessage GetCurTaskMessage(int clearedLevel)
    {
        return tasks.Find(t => !IsTaskDone(t.taskId) && t.level <= clearedLevel);
    }

    public void BuyTask(int taskId)
    {
        UITaskMessage task = tasks.Find(t => t.taskId == taskId);
        // Unknown and finished tasks are ignored, so buying again never grants a second time.
        if (task == null || IsTaskDone(taskId)) return;
        PayPrice price = PayTools.GetPrice(task.priceId);
        // A price with a payType goes to a tagged payment named after the task. Otherwise items
        // are spent, and a shortfall buys the missing amount and then retries BuyTask.
        if (price.payType != PayType.none)
            PaymentManager.instance.StartPayByTag(-1, "task" + taskId, 1, (bool ok, int cid, int num) => { if (ok) Finish(task); });
        else if (ItemManager.instance.UseItem(price.itemId, price.payNum))
            Finish(task);
        else
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, (bool ok, int cid, int num) => { if (ok) BuyTask(taskId); });
    }

    void Finish(UITaskMessage task)
    {
        // The done flag is saved before any reward is added.
        PlayerPrefs.SetInt("task_done_" + task.taskId, 1);
        PlayerPrefs.Save();
        string tip = "恭喜你获得";
        foreach (Item item in task.packages)
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
            tip += "\n" + item.name + "x" + item.Count;
        }
        UIManager.instance.showAlertTip(tip);
        GameEventDispatcher.dispatcherEvent(UITaskChangeEvent.EVENT_TYPE, new UITaskChangeEvent(task.taskId));
    }
}
