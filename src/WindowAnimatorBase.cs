/*
 * Adds Animator-driven show and hide to the base window. Open activates the object and plays the
 * show state at once. Close blocks interaction, plays the hide state and deactivates the object
 * only after delayTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowAnimatorBase : WindowBase
{
    public Animator anim;

    public string showName;
    public string hideName;

    // 动画的显示/隐藏持续时间
    public float delayTime;

    public override void Init()
    {
        base.Init();

        // 获取动画组件
        anim = gameObject.GetComponent<Animator>();
    }

    public override void Open()
    {
        // A hide still pending from a Close would deactivate the reopened window.
        CancelInvoke("SetActiveFalse");
        gameObject.SetActive(true);
        anim.Play(showName);
        group.interactable = true;

        isShow = true;
    }

    public override void Close()
    {
        group.interactable = false;

        anim.Play(hideName);
        // Invoke finds SetActiveFalse by name, so renaming that method silently stops the delayed
        // hide.
        Invoke("SetActiveFalse", delayTime);
    }

    void SetActiveFalse()
    {
        gameObject.SetActive(false);
        isShow = false;
    }
}
