/*
 * In-game HUD. Open resets the countdown and refreshes the item and gold counts. CountDown then
 * reschedules itself with Invoke until it sends PlayingGame. The UpdateLevelItem listener, added
 * in Init and removed in Destory, redraws the counts whenever LevelItemDataProxy or
 * UserDataProxy.AddScore changes them. The pause button opens StopUI and sends StopGame true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayGameUI : WindowBase {
    public Button stopButton;

    public Button addSpeedButton;
    public Button rSpeedButton;
    //道具
    public Text speedDownText;
    public Text speedUpText;
    public Text glodText;
    public Text countDownText;

    public Animation countdownAnim;

    public int current = 0;
    public int time = 3;
    public override void Init() {
        base.Init();
        stopButton.onClick.AddListener(StopClick);

        addSpeedButton.onClick.AddListener(AddSpeedClick);
        rSpeedButton.onClick.AddListener(RSpeedClick);

        EventCenterManager._Instance.AddListener(EventType.UpdateLevelItem, UpdatePanel);

    }



    public override void Open() {
        base.Open();
        // The countdown restarts from time on every open.
        current = time;
        UpdatePanel();
        CountDown();
    }

    public override void Destory() {
        base.Destory();
        EventCenterManager._Instance.RemoveListener(EventType.UpdateLevelItem, UpdatePanel);
    }

    private void CountDown() {
        // If the window has closed, the chain stops here, because no further Invoke is scheduled.
        if (!isShow) {
            return;
        }
        Debug.Log(current);
        countDownText.gameObject.SetActive(true);
        // With time 3 the calls show 3, 2 and 1 one second apart, then "GO" for half a second. On
        // the call with current at -1, the text hides and PlayingGame is sent, 3.5 seconds after
        // Open.
        if (current > 0) {
            countdownAnim.Play("CountDown");
            countDownText.text = current.ToString();
            AudioManager._Instance.PlayAudioEffect(current.ToString());
            // Invoke finds the method by its name string, so renaming CountDown would silently end
            // the countdown.
            Invoke("CountDown", 1);
        }
        else if (current == 0) {
            countdownAnim.Play("CountDown");
            countDownText.text = "GO";
            AudioManager._Instance.PlayAudioEffect("GO");
            Invoke("CountDown", 0.5f);
        }
        else {
            // The text is reset to the starting number and hidden, ready for the next open.
            countDownText.text = time.ToString();
            EventCenterManager._Instance.SendMessage(EventType.PlayingGame);
            countDownText.gameObject.SetActive(false);
        }
        // Decrementing after each step means the next call's branch is chosen by the new value.
        current--;
    }

    private void UpdatePanel() {
        if (!isShow) {
            return;
        }
        // Defaults to X0 so an item type missing from the dictionary shows zero.
        speedDownText.text="X0";
        speedUpText.text = "X0";
        foreach (ItemType type in LevelItemDataProxy._Instance._Data.dic.Keys) {

            if (type == ItemType.AddSpeed) {
                speedUpText.text = "X" + LevelItemDataProxy._Instance._Data.dic[type].num;
            }
            else if (type == ItemType.ReduceSpeed) {
                speedDownText.text = "X" + LevelItemDataProxy._Instance._Data.dic[type].num;
            }
        }
        // The gold count shows the player's Score.
        glodText.text = "X" + UserDataProxy._Instance.data.Score;
    }

    private void StopClick() {
        if (!isShow) {
            return;
        }
        UIManager._Instance.OpenWindow(WindowName.StopUI, null, UIManager.WindowType.Window);
        EventCenterManager._Instance.SendMessage<bool>(EventType.StopGame, true);
        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void AddSpeedClick() {

        // UseItem is on LevelController; no check is done here.
        LevelController.Instance.UseItem(ItemType.AddSpeed);
    }

    private void RSpeedClick() {
        LevelController.Instance.UseItem(ItemType.ReduceSpeed);
    }
}
