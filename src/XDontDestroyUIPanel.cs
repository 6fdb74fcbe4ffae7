/*
 * Marks its own object to survive scene loads once Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class XDontDestroyUIPanel : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
