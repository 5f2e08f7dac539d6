/*
 * Lazily created singleton holding the current run's UserData. data stays null until CreatePlayer,
 * so AddScore needs a player first.
 */
using UnityEngine;

public class UserDataProxy {

    public UserData data;

    private static UserDataProxy instance;
    public UserDataProxy() { }

    /// <summary>
    /// 获取对象
    /// </summary>
    public static UserDataProxy _Instance {
        get {
            if (instance == null) {
                instance = new UserDataProxy();
            }
            return instance;
        }
    }

    /// <summary>
    /// 创建一个玩家数据
    /// </summary>
    public void CreatePlayer(string name) {
        data = new UserData(name);
    }

    public void AddScore(int score) {
        data.Score += score;
        // Sends UpdateLevelItem so PlayGameUI also redraws the gold count from Score.
        EventCenterManager._Instance.SendMessage(EventType.UpdateLevelItem);
    }
}
