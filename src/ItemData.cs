/*
 * A serializable item record, plus a per-level store keyed by item type.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ItemData
{
    public int ID;
    public string name;
    public string icon;//icon地址
    public ItemType type;
    public float multiple;
    public float time;
    public int num;
    public ItemData()
    {

    }
    /// <summary>
    /// Presets for the two speed items: IDs 0 and 1, a 5 s duration and a count of 0. Any other
    /// type leaves every field at its default.
    /// </summary>
    public ItemData(ItemType type)
    {
        if (type == ItemType.AddSpeed)
        {
            this.ID = 0;
            this.name = "加速";
            this.icon = string.Empty;
            this.time = 5;
            this.type = type;
            this.num = 0;
        }
        else if (type == ItemType.ReduceSpeed)
        {
            this.ID = 1;
            this.name = "减速";
            this.icon = string.Empty;
            this.time = 5;
            this.type = type;
            this.num = 0;
        }
    }
}
public class LevelItemData
{
    /// <summary>
    /// Holds at most one ItemData per ItemType.
    /// </summary>
    public Dictionary<ItemType, ItemData> dic;
    public LevelItemData()
    {
        dic = new Dictionary<ItemType, ItemData>();
    }
}
