/*
 * A lazily created singleton event hub maps each EventType to one combined delegate. Add and
 * remove calls first check that the handler's delegate type matches what is already stored for
 * that event, so each event keeps a single signature. SendMessage invokes the stored delegate only
 * when it has exactly the type of the call. A send with the wrong parameters, or to an event with
 * no listeners, therefore does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class EventCenterManager
{
    private Dictionary<EventType, Delegate> dic;
    private static EventCenterManager instance;

    private EventCenterManager()
    {
        dic = new Dictionary<EventType, Delegate>();
    }
    /// <summary>
    /// 创建委托事件
    /// </summary>
    public static EventCenterManager _Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventCenterManager();
            }
            return instance;
        }
    }

    #region 添加事件监听
    /// <summary>
    /// 判断是否可以添加
    /// </summary>
    /// <param name="type"></param>
    /// <param name="ca"></param>
    /// <returns></returns>
    private bool IsAddListener(EventType type, Delegate ca)
    {
        // An unknown event first gets a null entry, so the caller's cast and combine can index it.
        // A null entry accepts any delegate type. A different, non-null type is logged and
        // refused.
        if (dic.ContainsKey(type))
        {
            if (dic[type] == null)
            {//没有监听的话
                return true;
            }
            else
            {
                if (dic[type].GetType() != ca.GetType())
                {
                    Debug.LogError("事件类型不一致，不能添加，请检查：" + type);
                    return false;
                }
            }
            return true;
        }
        else
        {
            dic.Add(type, null);
            return true;
        }


    }
    /// <summary>
    /// 添加无参监听
    /// </summary>
    /// <param name="type"></param>
    /// <param name="ca"></param>
    public void AddListener(EventType type, CallBack ca)
    {
        if (IsAddListener(type, ca))
        {
            // Combining with a null entry yields just the new handler. Adding the same handler
            // twice makes it run twice per send.
            dic[type] = (CallBack)dic[type] + ca;
        }
    }

    /// <summary>
    /// 添加一个参数局监听
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <param name="type"></param>
    /// <param name="ca"></param>
    public void AddListener<T1>(EventType type, CallBack<T1> ca)
    {
        if (IsAddListener(type, ca))
        {
            dic[type] = (CallBack<T1>)dic[type] + ca;
        }
    }
    /// <summary>
    /// 添加二个参数监听
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <param name="type"></param>
    /// <param name="ca"></param>
    public void AddListener<T1, T2>(EventType type, CallBack<T1, T2> ca)
    {

        if (IsAddListener(type, ca))
        {
            dic[type] = (CallBack<T1, T2>)dic[type] + ca;
        }
    }

    #endregion




    #region 移除
    /// <summary>
    /// 判断当前是否已经添加过此事件，如果已经添加过，true
    /// </summary>
    /// <param name="type"></param>
    /// <param name="ca"></param>
    private bool IsRemoveListener(EventType type, Delegate ca)
    {
        // Removal needs an existing non-null entry of the same delegate type; otherwise it returns
        // false, and only a type mismatch is logged.
        if (dic.ContainsKey(type))
        {
            if (dic[type] == null)
            {
                return false;
            }
            else
            {
                if (dic[type].GetType() != ca.GetType())
                {
                    Debug.LogError("类型不一致，不能删除：" + type);
                    return false;
                }
                return true;
            }
        }
        else
        {
            return false;
        }

    }
    /// <summary>
    /// 移除事件监听
    /// </summary>
    /// <param name="type"></param>
    /// <param name="ca"></param>
    public void RemoveListener(EventType type, CallBack ca)
    {
        if (IsRemoveListener(type, ca))
        {
            // Subtraction removes the last matching occurrence. Removing the final handler leaves
            // null in the dictionary, and the key stays.
            dic[type] = (CallBack)dic[type] - ca;
        }
    }
    public void RemoveListener<T1>(EventType type, CallBack<T1> ca)
    {
        if (IsRemoveListener(type, ca))
        {
            dic[type] = (CallBack<T1>)dic[type] - ca;
        }
    }
    public void RemoveListener<T1, T2>(EventType type, CallBack<T1, T2> ca)
    {
        if (IsRemoveListener(type, ca))
        {
            dic[type] = (CallBack<T1, T2>)dic[type] - ca;
        }
    }

    #endregion

    #region 发送事件调用
    /// <summary>
    /// 发送事件消息无参数
    /// </summary>
    /// <param name="type"></param>
    public void SendMessage(EventType type)
    {
        Delegate d = null;
        if (dic.TryGetValue(type, out d))
        {
            // The as cast yields null on a type mismatch, and that case is skipped silently
            // instead of throwing. Handlers run synchronously, in the order they were added.
            CallBack callBack = d as CallBack;
            if (callBack != null)
            {
                callBack();
            }
        }
    }
    /// <summary>
    /// 发送事件消息一个参数
    /// </summary>
    /// <param name="type"></param>
    public void SendMessage<T1>(EventType type, T1 t)
    {
        Delegate d = null;
        if (dic.TryGetValue(type, out d))
        {
            CallBack<T1> callBack = d as CallBack<T1>;
            if (callBack != null)
            {
                callBack(t);
            }
        }
    }
    /// <summary>
    /// 发送二个参数
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <param name="type"></param>
    public void SendMessage<T1, T2>(EventType type, T1 t1, T2 t2)
    {
        Delegate d = null;
        if (dic.TryGetValue(type, out d))
        {
            CallBack<T1, T2> callBack = d as CallBack<T1, T2>;
            if (callBack != null)
            {
                callBack(t1, t2);
            }
        }
    }
    #endregion
}
