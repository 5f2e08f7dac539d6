/*
 * Pause window opened from PlayGameUI. Resume closes it and sends StopGame false. Exit also sends
 * StopGame false, then WaitGame, and returns to StartUI. The audio button toggles the volume
 * between 0 and 1 and shows the matching sprite. Each button is ignored while the window is not
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class StopUI : WindowAnimatorBase {

    public Button playButton;
    public Button exitButton;
    public Button audioButton;
    public Sprite openSprite;
    public Sprite closeSprite;

    Image audioImage;
    private bool isOpenAudio;
    public override void Init() {
        base.Init();
        playButton.onClick.AddListener(PlayClick);
        exitButton.onClick.AddListener(ExitClick);
        audioButton.onClick.AddListener(AudioClick);


        audioImage = audioButton.GetComponent<Image>();
    }

    public override void Open() {
        base.Open();
        // Re-read on every open, since StartUI's audio button changes the same volume.
        isOpenAudio = AudioManager._Instance._Volume > 0.5f;
        SetSprite();
    }

    public override void Close() {
        base.Close();

    }

    private void PlayClick() {
        if (!isShow) {
            return;
        }
        UIManager._Instance.CloseWindow(WindowName.StopUI, null);
        EventCenterManager._Instance.SendMessage<bool>(EventType.StopGame, false);

        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void ExitClick() {
        if (!isShow) {
            return;
        }
        // The pause is cleared before WaitGame is sent, and StartUI opens before this window
        // closes.
        EventCenterManager._Instance.SendMessage<bool>(EventType.StopGame, false);
        EventCenterManager._Instance.SendMessage(EventType.WaitGame);
        UIManager._Instance.OpenWindow(WindowName.StartUI, null, UIManager.WindowType.Window);
        UIManager._Instance.CloseWindow(WindowName.StopUI, null);
        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void AudioClick() {
        if (!isShow) {
            return;
        }
        isOpenAudio = !isOpenAudio;

        SetSprite();
        float volum = isOpenAudio ? 1 : 0;
        AudioManager._Instance.SetVolum(volum);

        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void SetSprite() {
        audioImage.sprite = isOpenAudio ? openSprite : closeSprite;
    }
}
