/*
 * Main menu. Init records the local positions of the menu car and roads, hooks up the buttons and
 * listens for HideMainButton. Open restores those positions, syncs the audio icon with the volume
 * and plays the menu music. Windows opened from here send HideMainButton true or false to slide
 * the buttons away or back.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartUI : WindowBase {

    public Button startButton;
    public Button audioButton;
    public Button exitButton;
    public Button rankButton;
    public Button noticButton;

    public RectTransform top;
    public RectTransform bottom;

    public Sprite openSprite;
    public Sprite closeSprite;

    public GameObject car;
    public GameObject road1;
    public GameObject road2;

    private Vector3 initCarPosition;
    private Vector3 initRoad1Position;
    private Vector3 initRoad2Position;

    Image audioImage;
    public Animator anim;
    private bool isOpenAudio;
    bool isHide;

    public override void Init() {
        base.Init();
        // Saved once in Init, since MainCarCtrl moves the roads while the menu shows; Open puts
        // them back.
        initCarPosition = car.transform.localPosition;
        initRoad1Position = road1.transform.localPosition;
        initRoad2Position = road2.transform.localPosition;

        audioImage = audioButton.GetComponent<Image>();

        startButton.onClick.AddListener(StartClick);
        audioButton.onClick.AddListener(AudioClick);
        exitButton.onClick.AddListener(ExitClick);
        rankButton.onClick.AddListener(RankClick);
        noticButton.onClick.AddListener(NoticClick);
        EventCenterManager._Instance.AddListener<bool>(EventType.HideMainButton, ShowOrHide);
    }

    public override void Open() {
        base.Open();
         // Any volume above 0.5 counts as sound on; AudioClick itself only sets 0 or 1.
         isOpenAudio = AudioManager._Instance._Volume > 0.5f;
        SetSprite();
        AudioManager._Instance.PlayBGM("MainBGM");
        car.transform.localPosition = initCarPosition;
        road1.transform.localPosition = initRoad1Position;
        road2.transform.localPosition = initRoad2Position;
        // The rotation is reset as well, so the car starts level.
        car.transform.localRotation = Quaternion.identity;
    }

    public override void Destory() {
        base.Destory();
        EventCenterManager._Instance.RemoveListener<bool>(EventType.HideMainButton, ShowOrHide);
    }

    public override void Close() {
        base.Close();
        // Plays "H", zeros the top and bottom bars and clears isHide, so the next HideMainButton
        // true plays the hide animation again.
        anim.Play("H");
        top.anchoredPosition = Vector2.zero;
        bottom.anchoredPosition = Vector2.zero;
        isHide = false;
    }

    private void ShowOrHide(bool isHide) {
        // Plays only on a change of state, so a repeated message does not restart the animation.
        if(isHide!=this.isHide) {
            this.isHide = isHide;
            if (isHide) {
                anim.Play("HideButton");
            }
            else {
                anim.Play("ShowButton");
            }
        }
    }
    /// <summary>
    /// 开始
    /// </summary>
    private void StartClick() {
        // The buttons hide while InputMessageUI is open; that window sends false when it closes.
        UIManager._Instance.OpenWindow(WindowName.InputMessageUI, null, UIManager.WindowType.Window);
        EventCenterManager._Instance.SendMessage<bool>(EventType.HideMainButton, true);
        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void AudioClick() {
        isOpenAudio = !isOpenAudio;
        SetSprite();
        // The volume toggles between 1 and 0, and the button sound plays after the new volume is
        // set.
        float volum = isOpenAudio ? 1 : 0;
        AudioManager._Instance.SetVolum(volum);
        AudioManager._Instance.PlayAudioEffect("Button");
    }
    private void SetSprite() {
        audioImage.sprite = isOpenAudio ? openSprite : closeSprite;
    }

    private void ExitClick() {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void RankClick() {
        EventCenterManager._Instance.SendMessage<bool>(EventType.HideMainButton, true);
        UIManager._Instance.OpenWindow(WindowName.RankingUI, null, UIManager.WindowType.Window);
        AudioManager._Instance.PlayAudioEffect("Button");
    }

    private void NoticClick() {
        EventCenterManager._Instance.SendMessage<bool>(EventType.HideMainButton, true);
        UIManager._Instance.OpenWindow(WindowName.NoticeUI, null, UIManager.WindowType.Window);
        AudioManager._Instance.PlayAudioEffect("Button");
    }
}
