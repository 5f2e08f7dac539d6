/*
 * Lazily created singleton holding the ranking. SetData must supply data before IsNewRecord or
 * AddData is used. AddData grows the list only while it has fewer than three entries, and both
 * methods treat the last entry as the lowest, since AddData sorts after each change.
 */
using UnityEngine;

public class RankingDataProxy {
    public RankingData data;

    private static RankingDataProxy instance;

    public RankingDataProxy() { }

    /// <summary>
    /// 获取排名代理对象
    /// </summary>
    public static RankingDataProxy _Instance {
        get {
            if (instance == null) {
                instance = new RankingDataProxy();
            }
            return instance;
        }
    }
    /// <summary>
    /// 设置排行数据
    /// </summary>
    public void SetData(RankingData data) {
        this.data = data;
    }

    public bool IsNewRecord(UserData data) {
        // Fewer than three entries always counts as a record; with three or more, the score must
        // be strictly above the last.
        if (this.data.ranks.Count >= 3) {
            if (this.data.ranks[this.data.ranks.Count - 1].Score < data.Score) {
                return true;
            }
        }
        else {
            return true;
        }
        return false;
    }

    public void AddData(UserData data) {
        if (this.data.ranks.Count >= 3) {
            if (this.data.ranks[this.data.ranks.Count - 1].Score < data.Score) {
                // E.g. ranks 50, 40, 30 and a new 35: 30 is replaced, and sorting gives 50, 40,
                // 35.
                this.data.ranks[this.data.ranks.Count - 1] = data;
            }
        }
        else {
            this.data.ranks.Add(data);
        }
        this.data.Sort();
    }
}
