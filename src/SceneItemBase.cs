/*
 * Common base class for placeable scene items. It holds the item's ID, its grid position and its
 * saved SceneItemInfo with the meta list. Subclasses get hooks: Init at Start, UpdateParameter
 * whenever metas are applied, HoldOn/HoldOff for the hold state, and SwitchON/SwitchOFF for
 * trigger changes. Edits to saved data go through OnReset, which marks the EditMesh as needing a
 * save. Loading through InitSceneItemInfo places the item without marking the mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景元素模型的基类
/// </summary>
public class SceneItemBase : MonoBehaviour {
    public string ID;
    public Vector2 mScenePos;
    public Vector2[] mChildBlockPos; // 对应的区域块
    public Vector2[] demandSpace;
    public Vector2 center;
    [SerializeField]
    SceneItemChart sceneItemChart;

    public SceneItemTriggerType type;
    public SceneItemType itemtype;
    public int maxCreateCount;
    public int number;
    public bool isTrigger;
    protected bool isHold = true;
    /// <summary>
    /// 物体元素信息
    /// </summary>
    [SerializeField]
    public SceneItemInfo sceneItemInfos = new SceneItemInfo();

    /// <summary>
    /// Exposes the serialized sceneItemChart, not the sceneItemInfos data.
    /// </summary>
    public SceneItemChart SceneItemInfo {
        get {
            return sceneItemChart;
        }

        set {
            sceneItemChart = value;
        }
    }








    private void Start() {
        Init();
        // Runs after Init, so the saved info carries the ID set on the component.
        sceneItemInfos.id = ID;
    }

    public void InitSceneItemInfo(SceneItemInfo infos) {
        sceneItemInfos = infos;
        ID = infos.id;
        UpdateParameter(infos.metas);
        // Passing isreset false means loading does not mark the mesh as needing a save.
        SetPos(new Vector2(infos.pos.x, infos.pos.y), false);
        SetRotate(infos.rotate);
    }



    protected virtual void Init() {



    }
    /// <summary>
    /// 设置场景位置
    /// </summary>
    /// <param name="pos">Position.</param>
	public virtual void SetPos(Vector2 pos, bool isreset = false) {
        // A one-argument SetPos(pos) call binds to the overload below, which always calls OnReset;
        // this overload calls OnReset only when isreset is true.
        transform.position = pos;
        mScenePos = pos;
        if (isreset) {
            OnReset();
        }
    }
    /// <summary>
    /// 设置场景元素位置，默认保存
    /// </summary>
    /// <param name="pos">Position.</param>
    public virtual void SetPos(Vector2 pos) {
        transform.position = pos;
        mScenePos = pos;
        OnReset();
    }

    /// <summary>
    /// 设置元素角度
    /// </summary>
    /// <param name="angle">Angle.</param>
    public virtual void SetRotate(float angle) {
        // The angle is absolute: the rotation is reset first, so SetRotate(90) ends at 90 whatever
        // the previous angle was.
        transform.rotation = Quaternion.identity;
        transform.Rotate(Vector3.forward, angle);

    }

    public virtual void OnRotate() {
        OnReset();
    }






    /// <summary>
    /// 触发
    /// </summary>
    /// <param name="b">If set to <c>true</c> b.</param>
    public virtual void Switch(bool b) {
        // SwitchON and SwitchOFF run only when isTrigger actually changes, so two Switch(true)
        // calls run SwitchON once.
        if (b) {
            if (b != isTrigger) {
                SwitchON();
                isTrigger = b;
            }
        } else {
            if (b != isTrigger) {
                SwitchOFF();
                isTrigger = b;

            }
        }

    }
    /// <summary>
    /// 开启
    /// </summary>
    protected virtual void SwitchON() {
    }

    /// <summary>
    /// 关闭
    /// </summary>
    protected virtual void SwitchOFF() {
        isTrigger = false;
    }


    /// <summary>
    /// 激活状态
    /// </summary>
    public virtual void HoldOn() {
        gameObject.SetActive(true);
        isHold = true;

    }
    /// <summary>
    /// 默认状态
    /// </summary>
    public virtual void HoldOff() {
        isHold = false;
    }


    /// <summary>
    /// SceneItemMeta添加数据
    /// </summary>
    /// <param name="meta">Meta.</param>
    /// <param name="value">Value.</param>
    public void PutItemMeta(string meta, string value) {
        // Creates a missing list, then overwrites an existing tag's value or appends a new
        // MetaValue. Afterwards the mesh is marked for saving and all metas are reapplied.
        if (sceneItemInfos.metas == null) {
            sceneItemInfos.metas = new List<MetaValue>();
        }

        var item = sceneItemInfos.metas.Find((v1) => {
            return v1.tag == meta;
        });

        if (item != null) {
            item.value = value;
        }

        else {
            sceneItemInfos.metas.Add(new MetaValue(meta, value));
        }

        OnReset();

        UpdateParameter(sceneItemInfos.metas);

    }

    /// <summary>
    /// 更新参数
    /// </summary>
    /// <param name="values">Values.</param>
	protected virtual void UpdateParameter(List<MetaValue> values) {
        if (values == null || values.Count <= 0) {
            return;
        }
    }

    /// <summary>
    /// 获取场景元素数据块
    /// </summary>
    /// <returns>The scene item info.</returns>
	public SceneItemInfo GetSceneItemInfo() {
        SceneItemInfo info = sceneItemInfos;
        info.id = ID;
        // The cast truncates toward zero: 2.7 becomes 2 and -0.5 becomes 0. The angle saved below
        // is the z euler angle, which Unity reports from 0 to 360.
        info.pos = new Position2((int)mScenePos.x, (int)mScenePos.y);
        info.rotate = transform.rotation.eulerAngles.z;
        return info;
    }

    /// <summary>
    /// 删除
    /// </summary>
	public virtual void DestroyItem() {
        OnReset();
        EditMesh.Instance.RemoveSceneItem(this);

    }

    //元素拖拽，创建，编辑等状态

    /// <summary>
    /// 拖拽创建--代码中创建
    /// </summary>

	public virtual bool OnDragCreate() {
        OnReset();
        return true;
    }

    /// <summary>
    /// 生成--代码中创建
    /// </summary>
    public virtual void OnCreate() {

    }

    /// <summary>
    /// 全部生成-清空生成时候数据！
    /// </summary>
    public virtual void OnCreateEndAll() {

    }

    /// <summary>
    /// 重置状态
    /// </summary>
    protected virtual void OnReset() {
        EditMesh.Instance.ChangeNeedSaveStatus(true);
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public virtual void OnDestroy() {
    }

    public virtual void OnChanged() {
    }

    /// <summary>
    /// 场景元素销毁触发-场景元素销毁事件
    /// </summary>
    /// <param name="item">Item.</param>
    public delegate void OnItemDestroy(SceneItemBase item);

    public event OnItemDestroy onItemDestroy;

    public void TriggerDestroyEvent() {
        // Invokes subscribers only when there are any.
        if (onItemDestroy != null) {
            onItemDestroy(this);
        }
    }



}
