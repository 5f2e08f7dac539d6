/*
 * A lazily created singleton that loads and saves the ranking as JSON in Rank.txt under
 * Application.persistentDataPath.
 */
using UnityEngine;

//存储文件位置 iphone/Documents
public class SaveManger
{
    private static SaveManger instance;
    private SaveManger()
    {

    }

    public static SaveManger Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveManger();
            }
            return instance;
        }
    }

    private string PersistentDataPath
    {
        get
        {
            return Application.persistentDataPath;
        }


    }

    public void InitData()
    {
        string path = PersistentDataPath + "/Rank.txt";
        string json = FileTools.ReadJson(path);
        // An empty read is replaced with "{}", so JsonUtility builds a RankingData with default
        // fields.
        if (json.Equals(string.Empty))
        {
            json = "{}";
        }
        RankingData data = JsonUtility.FromJson<RankingData>(json);
        RankingDataProxy._Instance.SetData(data);
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        string path = PersistentDataPath + "/Rank.txt";
        // Serializes the proxy's current ranking and hands it to FileTools at the same path that
        // InitData reads.
        string json = JsonUtility.ToJson(RankingDataProxy._Instance.data);
        FileTools.WriteJson(path, json);
    }

}
