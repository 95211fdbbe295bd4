/*
 * Holds every item definition keyed by id, loaded from all text assets under config/items, with
 * count and level overlaid from PlayerPrefs. All changes go through AddItem and UpgradeItem. Each
 * writes the new value to PlayerPrefs, saves at once, then dispatches a count or upgrade event.
 * UseItem spends by calling AddItem with a negative amount. The ItemID overloads cast to int.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ItemManager
{
    public static ItemManager instance;

    Dictionary<int, Item> items = new Dictionary<int, Item>();

    // definitions from every config/items file; Count/Level in the rows are the starting values, PlayerPrefs the saved ones
    public ItemManager()
    {
        foreach (TextAsset t in Resources.LoadAll<TextAsset>("config/items"))
        {
            foreach (Item item in JsonMapper.ToObject<List<Item>>(t.text))
            {
                item.Count = PlayerPrefs.GetInt(CountKey(item.itemId), item.Count);
                item.Level = PlayerPrefs.GetInt(LevelKey(item.itemId), item.Level);
                // A later row with the same id replaces an earlier one.
                items[item.itemId] = item;
            }
        }
    }

    static string CountKey(int id) { return "item_count_" + id; }
    static string LevelKey(int id) { return "item_level_" + id; }

    public Item GetItem(int id)
    {
        Item item;
        // An unknown id returns the default value instead of throwing.
        items.TryGetValue(id, out item);
        return item;
    }

    public Item GetItem(ItemID id)
    {
        return GetItem((int)id);
    }

    // a copy of the definition holding num, for showing rewards
    public Item CloneItem(int id, int num)
    {
        Item item = GetItem(id).Clone();
        item.Count = num;
        return item;
    }

    public void AddItem(int id, int num)
    {
        Item item = GetItem(id);
        item.Count += num;
        // The count is saved after every change, so it survives a restart without a separate save.
        PlayerPrefs.SetInt(CountKey(id), item.Count);
        PlayerPrefs.Save();
        GameEventDispatcher.dispatcherEvent(ItemCountChangeEvent.EVENT_TYPE, new ItemCountChangeEvent((ItemID)id));
    }

    public void AddItem(ItemID id, int num)
    {
        AddItem((int)id, num);
    }

    public bool UseItem(int id, int num)
    {
        Item item = GetItem(id);
        // Nothing changes when too few are held; for example, 30 coins and num 50 return false.
        if (item.Count < num) return false;
        AddItem(id, -num);
        return true;
    }

    public bool UseItem(ItemID id, int num)
    {
        return UseItem((int)id, num);
    }

    public void UpgradeItem(int id)
    {
        // Sets the level one above the current one.
        UpgradeItem(id, GetItem(id).Level + 1);
    }

    // raises the item to that level (EquipGiftUI grants new equipment "at level 1")
    public void UpgradeItem(int id, int level)
    {
        Item item = GetItem(id);
        item.Level = level;
        PlayerPrefs.SetInt(LevelKey(id), item.Level);
        PlayerPrefs.Save();
        GameEventDispatcher.dispatcherEvent(ItemUpgradeEvent.EVENT_TYPE, new ItemUpgradeEvent((ItemID)id));
    }

    public void UpgradeItem(ItemID id)
    {
        UpgradeItem((int)id);
    }
}
