using UnityEngine;

/// <summary>
/// A row or item whose parts are looked up by key: the descendant of that name.
/// </summary>
public class LuaUIItem : MonoBehaviour
{
    public GameObject GetItem(string key)
    {
        return Find(transform, key);
    }

    private static GameObject Find(Transform parent, string key)
    {
        foreach (Transform child in parent)
        {
            if (child.name == key)
            {
                return child.gameObject;
            }
            GameObject found = Find(child, key);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
