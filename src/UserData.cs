/*
 * One player's name and score. The private fields carry SerializeField so Unity's serialization
 * includes them. The name is set only through the constructor; the score can be changed freely.
 */
using UnityEngine;

[System.Serializable]
public class UserData {

    [SerializeField]
    private string name;

    [SerializeField]
    private int score;
    /// <summary>
    /// Leaves name null.
    /// </summary>
    public UserData() { }
    public UserData(string name) {
        this.name = name;
    }

    public string Name {
        get {
            return name;
        }
    }

    public int Score {
        get {
            return score;
        }

        set {
            score = value;
        }
    }

}
