/*
 * Base window behavior: Init adds a CanvasGroup, Open and Close toggle the active state and
 * isShow, and Destory is an empty hook.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowBase : MonoBehaviour
{
    // 用于设置控制窗体的显示效果
    protected CanvasGroup group;

    // 记录当前UI的显示状态
    protected bool isShow = false;

    /// 窗体进行初始化
    public virtual void Init()
    {
        // AddComponent adds a new CanvasGroup on every call, so Init belongs once per instance.
        group = gameObject.AddComponent<CanvasGroup>();
    }

    /// 显示窗体
    public virtual void Open()
    {
        gameObject.SetActive(true);
        isShow = true;
    }

    /// 隐藏窗体
    public virtual void Close()
    {
        gameObject.SetActive(false);
        isShow = false;
    }

    public virtual void Destory()
    {
    }
}
