/*
 * Notice window. While shown, its close button sends HideMainButton false so StartUI shows its
 * buttons again, then closes the window and plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticUI : WindowAnimatorBase {

    public Button closeButton;

    public override void Init() {
        base.Init();
        closeButton.onClick.AddListener(CloseClick);
    }

    private void CloseClick() {
        if(!isShow) {
            return;
        }
        EventCenterManager._Instance.SendMessage<bool>(EventType.HideMainButton, false);
        UIManager._Instance.CloseWindow(WindowName.NoticeUI, null);
        AudioManager._Instance.PlayAudioEffect("Button");
    }
}
