/*
 * Switches a square between a solid state that kills the player and a see-through, passable one.
 * Awake caches the child SceneItemCollider and its Collider2D, and Init makes that collider kill
 * any object tagged Player that enters it. UpdateParameter stores the alpha used while switched
 * on, and SwitchON and SwitchOFF toggle the colliders, the colour and the layers.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractiveSquareSripts : ReceiverItemBase
{
    /// <summary>
    /// collider触发器挂载的脚本
    /// </summary>
    private SceneItemCollider sceneItemCollider;
    /// <summary>
    /// 触发器上的碰撞体
    /// </summary>
    private Collider2D selfcollider;
    /// <summary>
    /// 改变的透明值
    /// </summary>
    private float transparencyNumber;
    private Collider2D collider;

    private void Awake()
    {
        this.sceneItemCollider = transform.GetComponentInChildren<SceneItemCollider>();
        this.selfcollider = this.sceneItemCollider.GetComponent<Collider2D>();
        collider = gameObject.GetComponent<Collider2D>();
    }

    protected override void Init()
    {
        base.Init();

        this.sceneItemCollider.SetTriggerEnterEvent(item =>
        {
            if (item.CompareTag("Player"))
            {
     
                item.GetComponent<CharacterBase>().PlayerDead();
            }
        });
    }


    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);

        var transparencyValue = values.Find(v => v.tag == "toggle_transparency");
        if (transparencyValue != null)
        {
            // Stored for the next SwitchON. Until this parameter arrives the value stays 0.
            this.transparencyNumber = float.Parse(transparencyValue.value);
            Debug.Log("透明度为：" + transparencyNumber);
        }
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        this.selfcollider.enabled = true;
        // GetComponentInChildren checks this object before its children, so this reaches the
        // root's own Collider2D when it has one.
        transform.GetComponentInChildren<Collider2D>().enabled = true;
        transform.GetComponentInChildren<SpriteRenderer>().color = new Color(1,1,1, 1);
        selfcollider.gameObject.layer = (int)LayerType.CharacterClip;
        transform.GetChild(0).gameObject.layer = (int)LayerType.CharacterClip;
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        this.selfcollider.enabled = false;
        transform.GetComponentInChildren<Collider2D>().enabled = false;
        // With no toggle_transparency parameter the alpha is 0, so the square turns fully
        // transparent.
        transform.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, this.transparencyNumber);
        selfcollider.gameObject.layer = (int)LayerType.Default;
        transform.GetChild(0).gameObject.layer = (int)LayerType.Default;
    }
}
