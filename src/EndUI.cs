/*
 * Game-over window. Open shows the player's name. If RankingDataProxy reports a new record, it
 * shows newObj and plays "New"; otherwise it plays "GameOver". Either way the music stops. The
 * main and close buttons send WaitGame and return to StartUI, and reset starts another run under
 * the same name.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndUI : WindowAnimatorBase {
    public Button mainButton;
    public Button resetButton;
    public Button closeButton;
    public Text nameText;

    public GameObject newObj;

    public override void Init() {
        base.Init();

        mainButton.onClick.AddListener(MainClick);
        resetButton.onClick.AddListener(ResetClick);
        closeButton.onClick.AddListener(CloseClick);

    }

    public override void Open() {
        base.Open();

        nameText.text = UserDataProxy._Instance.data.Name;
        // Hidden first because the window is reused; only a new record turns it on again.
        newObj.SetActive(false);
        if (RankingDataProxy._Instance.IsNewRecord(UserDataProxy._Instance.data)) {
            newObj.SetActive(true);
            AudioManager._Instance.PlayAudioEffect("New");
        }
        else {
            AudioManager._Instance.PlayAudioEffect("GameOver");
        }
        AudioManager._Instance.StopBGM();
    }

    private void MainClick() {
        if (!isShow) {
            return;
        }
        // WaitGame goes out before StartUI opens and this window closes.
        EventCenterManager._Instance.SendMessage(EventType.WaitGame);
        UIManager._Instance.OpenWindow(WindowName.StartUI, null, UIManager.WindowType.Window);
        UIManager._Instance.CloseWindow(WindowName.EndUI, null);

        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void ResetClick() {

        if (!isShow) {
            return;
        }
        // A new run gets its own UserData, so the finished run's entry in the ranking stays as it is.
        UserDataProxy._Instance.CreatePlayer(UserDataProxy._Instance.data.Name);
        // StartGame is sent after the new player exists, and the window closes without reopening
        // StartUI.
        EventCenterManager._Instance.SendMessage(EventType.StartGame);

        UIManager._Instance.CloseWindow(WindowName.EndUI, null);

        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void CloseClick() {
        // Close behaves exactly like the main button, including the isShow guard.
        MainClick();
    }
}
