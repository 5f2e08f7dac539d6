/*
 * Splash window that shows a random tip and opens StartUI after maxTime seconds. It then fades its
 * group out and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthGameUI : WindowBase {
    public Text text;
    private bool isHide = false;
    float countTime = 0;
    bool isStart = true;
    float maxTime = 0.05f;
    public void RandomTip() {
        // The integer Random.Range excludes its upper bound, so index is 0 or 1 and picks one of
        // the two tips.
        int index = Random.Range(0, 2);
        Debug.Log("获得随机提示语" + index);
        if (index >= 1) {
            text.text = "合理使用道具可以让你跑的更远........";
        }
        else {
            text.text = "画完线一定要松手否则小车会掉下去或卡在线里...";
        }
    }

    public override void Init() {
        base.Init();
    }

    public override void Open() {
        base.Open();
    }

    private void SetIsHide() {
        isHide = true;
    }
    private void OpenStart() {
        // SetIsHide is passed as OpenWindow's callback; once it runs, Update starts the fade.
        UIManager._Instance.OpenWindow(WindowName.StartUI, SetIsHide, UIManager.WindowType.Window);
    }

    // Use this for initialization
    void Start() {
        RandomTip();
    }

    // Update is called once per frame
    void Update() {
        if (isStart) {
            countTime += Time.deltaTime;
            // Clearing isStart right after makes StartUI open only once.
            if (countTime >= maxTime) {
                OpenStart();
                isStart = false;
            }
        }

        if (isHide) {
            // Alpha drops by the frame time, i.e. one unit per second. At zero or below the window
            // is destroyed, and isHide is cleared so this runs once.
            group.alpha -= Time.deltaTime;
            if (group.alpha <= 0) {
                UIManager._Instance.CloseDestroy(WindowName.HealthGameUI);
                isHide = false;
            }
        }
    }
}
