using System;
using System.Collections.Generic;

/// <summary>
/// Keeps recycled objects for reuse; get and recycle call the pool's events.
/// </summary>
public class HObjectPool<T>
{
    private readonly List<T> unused = new List<T>();
    private Action<T> onGet;
    private Action<T> onRecycle;

    public void SetOnGetEvent(Action<T> action)
    {
        onGet = action;
    }

    public void SetOnRecycleEvent(Action<T> action)
    {
        onRecycle = action;
    }

    /// <summary>
    /// Whether a recycled object is waiting (destroyed engine objects are dropped).
    /// </summary>
    public bool HasNext()
    {
        unused.RemoveAll(o => o is UnityEngine.Object && !(UnityEngine.Object)(object)o);
        return unused.Count > 0;
    }

    public T GetObject()
    {
        if (!HasNext())
        {
            return default(T);
        }
        T item = unused[unused.Count - 1];
        unused.RemoveAt(unused.Count - 1);
        if (onGet != null)
        {
            onGet(item);
        }
        return item;
    }

    public void RecycleObject(T item)
    {
        if (!unused.Contains(item))
        {
            unused.Add(item);
        }
        if (onRecycle != null)
        {
            onRecycle(item);
        }
    }

    public T[] GetAllUnuseObjects()
    {
        return unused.ToArray();
    }

    public void ClearPool()
    {
        unused.Clear();
    }
}

/// <summary>
/// The object pools of the game, by name.
/// </summary>
public static class BerryObjectPool
{
    private static readonly Dictionary<string, object> pools = new Dictionary<string, object>();

    /// <summary>
    /// A new pool under the name, replacing any pool of that name.
    /// </summary>
    public static HObjectPool<T> CreateObjectPool<T>(string name)
    {
        HObjectPool<T> pool = new HObjectPool<T>();
        pools[name] = pool;
        return pool;
    }

    /// <summary>
    /// The pool of that name, created when there is none.
    /// </summary>
    public static HObjectPool<T> GetAndCreateObjectPool<T>(string name)
    {
        object pool;
        if (pools.TryGetValue(name, out pool) && pool is HObjectPool<T>)
        {
            return (HObjectPool<T>)pool;
        }
        return CreateObjectPool<T>(name);
    }
}
