using UnityEngine;

/// <summary>
/// Helpers of the UI controls.
/// </summary>
public static class HUIUtils
{
    /// <summary>
    /// The count stops of a 0..1 range, evenly spread (3 gives 0, 0.5, 1).
    /// </summary>
    public static float[] SplitNumToRange(int count)
    {
        if (count <= 1)
        {
            return new float[] { 0 };
        }
        float[] stops = new float[count];
        for (int i = 0; i < count; i++)
        {
            stops[i] = (float)i / (count - 1);
        }
        return stops;
    }

    /// <summary>
    /// The stop nearest the value.
    /// </summary>
    public static float LimitDistence(float value, float[] stops)
    {
        float best = stops[0];
        foreach (float stop in stops)
        {
            if (Mathf.Abs(stop - value) < Mathf.Abs(best - value))
            {
                best = stop;
            }
        }
        return best;
    }
}
