/*
 * A lazily created singleton that loads window prefabs from Resources by enum name, caches them
 * and tracks which are open. OpenWindow takes a window from the cache, or instantiates and
 * initializes it on first use. It then reparents the window under the window or tip node, moves it
 * to the end of its siblings so it draws on top, opens it and records it as open. CloseWindow only
 * hides a window, while CloseDestroy also destroys it and drops it from the cache. ChangeScene
 * calls Destory on every cached window, clears both maps and opens one new window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIManager
{
    public enum WindowType
    {
        // 窗体
        Window,
        // 提示
        Tip
    }

    /// 各类窗体的根节点
    public Transform canvas;

    public Transform window;
    public Transform tip;

    /// 保存当前被打开的窗体对象
    private Dictionary<WindowName, WindowBase> openedDic;

    /// 保存所有加载过得窗体对象
    private Dictionary<WindowName, WindowBase> loadDic;

    // 单例
    private static UIManager instance;

    /// 私有构造
    private UIManager()
    {
        openedDic = new Dictionary<WindowName, WindowBase>();
        loadDic = new Dictionary<WindowName, WindowBase>();

        // The first access to _Instance needs an object tagged "Canvas" with children named
        // "window" and "tip"; if no object has the tag, the lookup returns null and reading its
        // transform throws.
        canvas = GameObject.FindGameObjectWithTag("Canvas").transform;
        window = canvas.Find("window");
        tip = canvas.Find("tip");
    }

    // 获取单例对象
    public static UIManager _Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }

            return instance;
        }
    }

    /// 打开一个窗口
    /// <param name="name">窗体名字</param>
    /// <param name="type">窗体类型</param>
    /// <param name="callback">完成后执行的回调函数</param>
    public void OpenWindow(WindowName name, Action callback, WindowType type = WindowType.Window)
    {
        WindowBase windowBase = GetWindow(name);

        // 根据不同的类型，来选择不同类型的节点来接收UI对象
        if (type == WindowType.Window)
        {
            windowBase.gameObject.transform.SetParent(window);
        }
        else
        {
            windowBase.gameObject.transform.SetParent(tip);
        }

        // 设置新打开的UI对象，在所有子节点中的位置，让它最后被打开，最后被看到
        windowBase.transform.SetSiblingIndex(windowBase.transform.parent.childCount);

        // The window is shown only after reparenting and reordering, so it appears directly on
        // top.
        windowBase.Open();

        // The indexer is used instead of Add, so reopening a window that is already open
        // overwrites the entry rather than throwing.
        openedDic[name] = windowBase;
        if (callback != null) callback();
    }

    /// <summary>
    /// 关闭一个窗口
    /// </summary>
    /// <param name="name">需要被关闭的窗口的名称</param>
    public void CloseWindow(WindowName name, Action callback)
    {
        // Closing a window that is not open does nothing, and the callback is then not called.
        if (openedDic.ContainsKey(name))
        {
            openedDic[name].Close();
            openedDic.Remove(name);
            if (callback != null) callback();
        }
    }

    public void CloseDestroy(WindowName name)
    {
        if (openedDic.ContainsKey(name))
        {
            openedDic[name].Close();
            // The window leaves loadDic too, so a later GetWindow loads it anew.
            GameObject.Destroy(openedDic[name].gameObject);
            openedDic.Remove(name);
            loadDic.Remove(name);
        }
    }

    /// 停止游戏/切换场景
    public void ChangeScene(WindowName name, Action callback)
    {
        // Only the Destory hook runs here, and the open windows are not sent Close before the maps
        // are cleared.
        foreach (var nameKey in loadDic.Keys)
        {
            loadDic[nameKey].Destory();
        }

        loadDic.Clear();
        openedDic.Clear();

        // With the cache now empty, the target window is loaded again from its prefab.
        OpenWindow(name, callback, WindowType.Window);
    }

    private WindowBase GetWindow(WindowName name)
    {
        WindowBase windowBase;
        // A cached window comes back as the same instance and is not initialized again.
        if (loadDic.TryGetValue(name, out windowBase))
        {
            return windowBase;
        }
        else
        {
            // 创建这个窗体实例
            GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/" + name.ToString());
            // If no prefab exists at that path, Resources.Load returns null and Instantiate
            // throws.
            GameObject go = GameObject.Instantiate<GameObject>(prefab, canvas);

            // 设置克隆对象的位置和大小
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            // 获取窗体脚本对象
            windowBase = go.GetComponent<WindowBase>();
            // Init runs once per loaded instance, before its first Open.
            windowBase.Init();

            // 保存加载过的窗体
            loadDic.Add(name, windowBase);

            return windowBase;
        }
    }
}
