/*
 * Keeps a list of callbacks and runs them on demand, one form with no argument and one that passes
 * each callback a value of type T. Adding a delegate already listed or removing one not listed
 * does nothing, and Invoke calls them in the order added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class BerryEventBase
{

}

public class BerryEvent
{
    List<UnityAction> actions = new List<UnityAction>();

    public void AddListener(UnityAction call)
    {
        if (!actions.Contains(call))
        {
            actions.Add(call);
        }
    }

    public void Invoke()
    {
        // Count is re-read on each pass, so a callback added during Invoke also runs in that same
        // pass.
        for (int i = 0; i < actions.Count; i++)
        {
            actions[i].Invoke();
        }
    }

    public void RemoveListener(UnityAction call)
    {
        if (actions.Contains(call))
        {
            actions.Remove(call);
        }
    }

}

public class BerryEvent<T>
{
    List<UnityAction<T>> actions = new List<UnityAction<T>>();

    public void AddListener(UnityAction<T> call)
    {
        if (!actions.Contains(call))
        {
            actions.Add(call);
        }
    }

    public void Invoke(T t)
    {
        for (int i = 0; i < actions.Count; i++)
        {
            actions[i].Invoke(t);
        }
    }

    public void RemoveListener(UnityAction<T> call)
    {
        if (actions.Contains(call))
        {
            actions.Remove(call);
        }
    }


}
