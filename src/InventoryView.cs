using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory screen: one slot a bonus kind ("Slot0".."Slot11" children, each with an "Icon"
/// sprite and a "Count" text), filled in order; slots left over are hidden.
/// </summary>
public class InventoryView : MonoBehaviour
{
    private const int SlotCount = 12;

    /// <summary>
    /// The menu's inventory: the bonuses saved in the profile.
    /// </summary>
    public void setDictionary()
    {
        List<KeyValuePair<string, int>> items = new List<KeyValuePair<string, int>>();
        foreach (GlobalBonus bonus in PlayerInfo.instance.Bonuses)
        {
            items.Add(new KeyValuePair<string, int>(InventoryBuilder.instance.getSpriteName(bonus.type), bonus.GetCount()));
        }
        show(items);
    }

    /// <summary>
    /// The game's inventory: the bonuses picked up on this level.
    /// </summary>
    public void setDictionary(Dictionary<Type, int> bag)
    {
        List<KeyValuePair<string, int>> items = new List<KeyValuePair<string, int>>();
        foreach (KeyValuePair<Type, int> item in bag)
        {
            items.Add(new KeyValuePair<string, int>(InventoryBuilder.instance.getSpriteName(item.Key), item.Value));
        }
        show(items);
    }

    private void show(List<KeyValuePair<string, int>> items)
    {
        for (int i = 0; i < SlotCount; i++)
        {
            Transform slot = transform.FindChild("Slot" + i);
            slot.gameObject.SetActive(i < items.Count);
            if (i < items.Count)
            {
                tk2dSprite icon = slot.FindChild("Icon").GetComponent<tk2dSprite>();
                icon.spriteId = icon.GetSpriteIdByName(items[i].Key);
                tk2dTextMesh count = slot.FindChild("Count").GetComponent<tk2dTextMesh>();
                count.text = items[i].Value.ToString();
                count.Commit();
            }
        }
    }
}
