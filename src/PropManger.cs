/*
 * Holds a static registry of prop buttons, keyed by PropType for UseProp and kept as a list for
 * iteration. AddPropItem throws on a duplicate type because it uses Dictionary.Add, and Clear
 * empties both collections. DestroyShield sets the remaining cooldown of Sheild items to zero, so
 * their next Update ends the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropManger
{
	private static Dictionary<PropType, PropItem> propItems = new Dictionary<PropType, PropItem>();
	public static List<PropItem> items = new List<PropItem>();

	public static void Clear()
	{
		propItems.Clear();
		items.Clear();
	}

	public static void AddPropItem(PropItem item)
	{
		propItems.Add(item.type, item);
		items.Add(item);
	}

	public static void UseProp(PropType type)
	{
		if (propItems.ContainsKey(type))
		{
			propItems[type].Use();
		}
	}

    public static void DestroyShield()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].itemId == ItemID.Sheild)
            {
                items[i].timeRemain = 0.0f; 
            }
        }

    }

	public static void Reset()
	{
		int count = items.Count;
		for (int i = 0; i < count; i++)
		{
			items[i].Reset();
		}
	}

}
