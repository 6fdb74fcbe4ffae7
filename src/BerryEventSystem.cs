/*
 * Keeps one shared, static registry of event objects keyed by name, so every caller asking for the
 * same name reaches the same instance. The Create methods register an object on first use and
 * return the stored one after that. The Get methods only look up, and return null when the name is
 * absent or holds another event type.
 */
using System.Collections.Generic;

/// <summary>
/// 事件工具
/// </summary>
public class BerryEventSystem
{
    /// <summary>
    /// Holds one entry per name for plain and generic events alike, so a name used for a BerryEvent
    /// cannot also hold a BerryEvent&lt;T&gt;.
    /// </summary>
    private static Dictionary<string, object> observerPairs = new Dictionary<string, object>();
    /// <summary>
    /// 创建无参事件
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static BerryEvent CreateBerryEvent(string name)
    {
        BerryEvent _event = new BerryEvent();
        if (!observerPairs.ContainsKey(name))
        {
            observerPairs.Add(name, _event);
        }
        // If the name was already registered, the stored object is returned and the new one is
        // dropped; if that object is of another type, the as cast yields null.
        return observerPairs[name] as BerryEvent;
    }

    /// <summary>
    /// 创建泛型事件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <returns></returns>
    public static BerryEvent<T> CreateBerryEvent<T>(string name)
    {
        BerryEvent<T> _event = new BerryEvent<T>();
        if (!observerPairs.ContainsKey(name))
        {
            observerPairs.Add(name, _event);
        }
        return observerPairs[name] as BerryEvent<T>;
    }

    /// <summary>
    /// 获取泛型事件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <returns></returns>
    public static BerryEvent<T> GetBerryEvent<T>(string name)
    {
        BerryEvent<T> _event = null;
        if (observerPairs.ContainsKey(name) && observerPairs[name] is BerryEvent<T>)
        {
            _event = observerPairs[name] as BerryEvent<T>;
        }
        return _event;
    }

    /// <summary>
    /// 获取无参的事件
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static BerryEvent GetBerryEvent(string name)
    {
        BerryEvent _event = null;
        if (observerPairs.ContainsKey(name) && observerPairs[name] is BerryEvent)
        {
            _event = observerPairs[name] as BerryEvent;
        }
        return _event;
    }
}
