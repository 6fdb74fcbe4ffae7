using System;
using System.Collections.Generic;

/// <summary>
/// 观察者系统
/// </summary>
public class BerryObserverSystem
{
    /// <summary>
    /// 储存观察者 的key是观察者名字,value是观察者中的
    /// </summary>
    public Dictionary<string, List<IObserver>> observerPairs = new Dictionary<string, List<IObserver>>();
    /// <summary>
    /// 储存观察者
    /// </summary>
    private Actions actions;
    private static Actions we;
    /// <summary>
    /// Parameterless delegate type, so any handler stored in actions takes no arguments and returns
    /// nothing.
    /// </summary>
    private delegate void Actions();

    /// <summary>
    /// 创建一个观察者
    /// </summary>
    /// <param name="name"></param>
    public void CreateObserver(string name)
    {
        //实例化清空 委托后会带来GC
        actions = () => {  };
        if (!observerPairs.ContainsKey(name))
        {
           
        }
    }

    /// <summary>
    /// 注册观察者
    /// </summary>
    public void RegistObserver<T>()
    {
    }
}
