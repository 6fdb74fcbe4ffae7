using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine timers that the screens and items start with StartCoroutine.
/// </summary>
public static class HTimer
{
    /// <summary>
    /// Calls done after the given seconds, unless cancel says so by then.
    /// </summary>
    public static IEnumerator Timing(float seconds, Action done, Func<bool> cancel = null)
    {
        yield return new WaitForSeconds(seconds);
        if (cancel == null || !cancel())
        {
            done();
        }
    }

    /// <summary>
    /// Calls the action on the next frame.
    /// </summary>
    public static IEnumerator FrameNext(Action action)
    {
        yield return null;
        action();
    }

    /// <summary>
    /// Calls tick every frame for the given seconds, then done.
    /// </summary>
    public static IEnumerator InTiming(float seconds, Action tick, Action done)
    {
        float elapsed = 0;
        while (elapsed < seconds)
        {
            tick();
            yield return null;
            elapsed += Time.deltaTime;
        }
        done();
    }

    /// <summary>
    /// Calls tick every frame while whileTrue holds, then done.
    /// </summary>
    public static IEnumerator InTiming(Action tick, Func<bool> whileTrue, Action done)
    {
        while (whileTrue())
        {
            tick();
            yield return null;
        }
        done();
    }

    /// <summary>
    /// Calls tick with the seconds elapsed every frame for the given seconds, then done.
    /// </summary>
    public static IEnumerator InTimingPa(float seconds, Action<float> tick, Action done)
    {
        float elapsed = 0;
        while (elapsed < seconds)
        {
            tick(elapsed);
            yield return null;
            elapsed += Time.deltaTime;
        }
        done();
    }

    /// <summary>
    /// Calls the action every period, for ever.
    /// </summary>
    public static IEnumerator IntervalTiming(float period, Action action)
    {
        while (true)
        {
            yield return new WaitForSeconds(period);
            action();
        }
    }

    /// <summary>
    /// Calls the action every step until total seconds have passed.
    /// </summary>
    public static IEnumerator IntervalTiming(float total, float step, Action action)
    {
        for (float elapsed = step; elapsed <= total + 1e-4f; elapsed += step)
        {
            yield return new WaitForSeconds(step);
            action();
        }
    }

    /// <summary>
    /// Counts down from the given value by step each step, calling tick with what is left; done at 0.
    /// </summary>
    public static IEnumerator IntervalTiming(float from, float step, Action<float> tick, Action done)
    {
        float left = from;
        while (left > 0)
        {
            yield return new WaitForSeconds(step);
            left = Mathf.Max(0, left - step);
            tick(left);
        }
        done();
    }
}
