/*
 * A lazily created singleton that links item pickups and item use to the level's item store.
 */
using UnityEngine;

public class LevelController
{
    private static LevelController instance;

    public static LevelController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelController();
            }
            return instance;
        }
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="type"></param>
    public void UseItem(ItemType type)
    {
        // An item is spent only when the store holds at least one. One unit is removed, then
        // SetSpeed is broadcast with that item's multiple and time, and CarCtrl turns this into a
        // speed state.
        if (LevelItemDataProxy._Instance.GetItemNum(type) > 0)
        {
            //使用
            LevelItemDataProxy._Instance.RemoveData(type, 1);
            EventCenterManager._Instance.SendMessage<float, float>(EventType.SetSpeed, LevelItemDataProxy._Instance.GetItem(type).multiple, LevelItemDataProxy._Instance.GetItem(type).time);
        }
        else
        {//如果数量为0
            Debug.Log("");
        }
    }
    /// <summary>
    /// 得到道具
    /// </summary>
    /// <param name="data"></param>
    public void ReceiveItem(ItemData data)
    {
        // Called from the car's trigger when it touches an item object.
        LevelItemDataProxy._Instance.AddData(data);
    }
}
