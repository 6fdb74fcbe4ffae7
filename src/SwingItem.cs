using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 秋千
/// </summary>
public class SwingItem : SceneItemBase
{

    public Rigidbody2D[] physicss;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 设计师回调
    public override void HoldOff()
    {
        base.HoldOff();
        // Bodies stay Static in edit mode and only simulate once play starts.
        for (int i = 0; i < physicss.Length; i++)
        {
            physicss[i].bodyType = RigidbodyType2D.Dynamic;
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        for (int i = 0; i < physicss.Length; i++)
        {
            physicss[i].bodyType = RigidbodyType2D.Static;
        }
    }


    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="values"></param>
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
    }
    #endregion
}
