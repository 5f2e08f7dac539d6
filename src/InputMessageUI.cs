/*
 * Name-entry window opened from StartUI. A nonempty name creates the player, starts the game and
 * closes both this window and StartUI. Closing instead sends HideMainButton false, so StartUI
 * brings its buttons back.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputMessageUI : WindowAnimatorBase {

    public Button startButton;
    public Button closeButton;
    public Button close1Button;
    public InputField inputField;

    public override void Init() {
        base.Init();
        startButton.onClick.AddListener(StartClick);
        closeButton.onClick.AddListener(CloseClick);
        close1Button.onClick.AddListener(CloseClick);
    }

    public override void Open() {
        base.Open();
        // Cleared on each open so the previous name does not carry over.
        inputField.text = string.Empty;

    }

    private void StartClick() {
        // Only empty text is refused, silently; a name of spaces is accepted.
        if (inputField.text != null && !inputField.text.Equals(string.Empty)) {
            // CreatePlayer runs before StartGame, so UserDataProxy already holds the new run's
            // data when the event goes out.
            UserDataProxy._Instance.CreatePlayer(inputField.text);
            EventCenterManager._Instance.SendMessage(EventType.StartGame);
            UIManager._Instance.CloseWindow(WindowName.InputMessageUI, null);
            UIManager._Instance.CloseWindow(WindowName.StartUI, null);
            AudioManager._Instance.PlayAudioEffect("Button");
        }
    }

    private void CloseClick() {
        EventCenterManager._Instance.SendMessage<bool>(EventType.HideMainButton, false);
        UIManager._Instance.CloseWindow(WindowName.InputMessageUI, null);
        AudioManager._Instance.PlayAudioEffect("Button");
    }
}
