/*
 * Exposes one background button for the inspector and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class XLevelParticulars : MonoBehaviour
{

    /// <summary>
    /// 用于弹出窗口的
    /// </summary>
    public Button buttonLevelBG;
}
