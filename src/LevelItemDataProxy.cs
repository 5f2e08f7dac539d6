using UnityEngine;

/// <summary>
/// 关卡道具代理类
/// </summary>
public class LevelItemDataProxy {

    private LevelItemData data;//当前游戏的数据

    private static LevelItemDataProxy instance;

    /// <summary>
    /// Each proxy starts with an empty item table, so counts read before any pickup are zero.
    /// </summary>
    private LevelItemDataProxy() {
        data = new LevelItemData();
    }

    /// <summary>
    /// 获取对象
    /// </summary>
    public static LevelItemDataProxy _Instance {
        get {
            if (instance == null) {
                instance = new LevelItemDataProxy();
            }
            return instance;
        }
    }
    /// <summary>
    /// 获取Level数据
    /// </summary>
    public LevelItemData _Data {
        get {
            return data;
        }
    }
    #region 处理数据
    /// <summary>
    /// 清除数据
    /// </summary>
    public void ClearData() {
        data.dic.Clear();
    }
    /// <summary>
    /// 添加数据
    /// </summary>
    public void AddData(ItemData data) {

        if (this.data.dic.ContainsKey(data.type)) {
            this.data.dic[data.type].num += data.num;
        }
        else {
            // The run's own entry, so using items never changes the pickup's data.
            this.data.dic[data.type] = new ItemData { ID = data.ID, name = data.name, icon = data.icon, type = data.type, multiple = data.multiple, time = data.time, num = data.num };
        }
        DebugNum();

        // Listeners such as PlayGameUI redraw their counters on this event.
        EventCenterManager._Instance.SendMessage(EventType.UpdateLevelItem);
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="type">道具类型</param>
    /// <param name="num">使用数量</param>
    public void RemoveData(ItemType type, int num) {
        if (data.dic.ContainsKey(type)) {
            data.dic[type].num -= num;
            EventCenterManager._Instance.SendMessage(EventType.UpdateLevelItem);
        }
    }
    /// <summary>
    /// 获取对象的数量
    /// </summary>
    /// <param name="type">对象类型</param>
    /// <returns>所拥有的数量</returns>
    public int GetItemNum(ItemType type) {
        if (data.dic.ContainsKey(type)) {
            return data.dic[type].num;
        }
        return 0;
    }
    /// <summary>
    /// 获取对象的数据
    /// </summary>
    /// <param name="type">对象类型</param>
    /// <returns>对象的数据</returns>
    public ItemData GetItem(ItemType type) {
        ItemData value;
        data.dic.TryGetValue(type, out value);
        return value;
    }

    public void DebugNum() {
    }
    #endregion
}
