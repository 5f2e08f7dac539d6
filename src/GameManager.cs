/*
 * Boot component that loads saved rankings, keeps itself and the UI canvas alive across scene
 * loads, opens the HealthGameUI tip window, and saves rankings when destroyed.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private void Awake()
    {
        SaveManger.Instance.InitData();
        DontDestroyOnLoad(this.gameObject);
        DontDestroyOnLoad(UIManager._Instance.canvas.gameObject);
        UIManager._Instance.OpenWindow(WindowName.HealthGameUI, null, UIManager.WindowType.Tip);
    }

    private void OnDestroy()
    {
        SaveManger.Instance.SaveData();
    }
}
