using UnityEngine;

/// <summary>
/// 动态元素容器基类
/// </summary>
public abstract class UIDynamicBase : MonoBehaviour
{
    /// <summary>
    /// 当前物体标签
    /// </summary>
    public string itemTag;

    /// <summary>
    /// 获取物体标签的字符串
    /// </summary>
    /// <returns>物体标签的字符串</returns>
    public abstract string GetSelectValue();
    /// <summary>
    /// 获取当前物体标签
    /// </summary>
    /// <returns>物体标签</returns>
    public abstract string GetTag();
    /// <summary>
    /// 对物体赋值
    /// </summary>
    /// <param name="value"></param>
    public abstract void SetValue(string value);
}
