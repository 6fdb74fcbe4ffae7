/*
 * An object that hits the spring squashes it, is launched along the spring's up direction, and
 * then the spring grows back. The collision callback set in Start runs the squash as one timed
 * coroutine. Its end callback launches the body, plays the sound and starts the rebound coroutine.
 * The launch speed scales with the slider_height meta, and mCollider.isCast is false from a hit
 * until the rebound ends.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 弹簧

/// </summary>
public class SpringItem : SceneItemBase
{

    #region 组件
    public SceneItemCollider mCollider;
    public Sprite[] sprites;
    AudioClip clip;

    #endregion
    /// <summary>
    /// Set from slider_height. With gravityScale g the launch speed is sqrt(g * 2 * speed * 10.5),
    /// so the default 2 with g = 1 gives about 6.48.
    /// </summary>
    float speed = 2f;

    float sprintT = 0.3f;

    float offsetScale = 0.35f;

    #region Unity回调

    // Start is called before the first frame update
    void Start()
    {
        mCollider.SetCollisonEnterEvent(onTriggerItem);

        clip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
    }
    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region 设计师回调
    public override void HoldOn()
    {
        base.HoldOn();
        mCollider.isCast = true;
    }

    public override void HoldOff()
    {
        base.HoldOff();
        mCollider.isCast = true;
    }


    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        Debug.Log("你好");
        MetaValue heightValue = values.Find(v1 => v1.tag == "slider_height");
        if (heightValue != null)
        {
            this.speed = float.Parse(heightValue.value);
            Debug.Log(speed);
        }
    }

    /// <summary>
    /// 碰撞盒触发对物体的作用
    /// </summary>
    /// <param name="obj">碰撞得到的物体</param>
    void onTriggerItem(GameObject obj)
    {
        Rigidbody2D rigid = obj.GetComponent<Rigidbody2D>();


        // A player that is already held is ignored entirely and the spring does not squash.
        // Otherwise its jump count is set to 1 and HoldON is called before the animation, with
        // HoldOff called at launch.
        if (obj.CompareTag("Player"))
        {
            if (obj.GetComponent<HCharacterController>().isHold)
            {
                return;
            }
            obj.GetComponent<HCharacterController>().jumpCount = 1;
            obj.GetComponent<HCharacterController>().HoldON();
        }

        mCollider.isCast = false;
        float defaultScaleY = this.transform.localScale.y;
        Vector3 defaultScale = this.transform.localScale;
        Vector3 defaultPos = this.transform.position;
        Vector3 defaultObjPos = obj.transform.position;


        StartCoroutine(HTimer.InTimingPa(sprintT, t =>
        {
            // t * (1 / sprintT) maps t onto the 0..1 lerp range, so with sprintT 0.3 a t of 0.15
            // gives the scale halfway between the rest Y and 0.35.
            defaultScale.y = Mathf.Lerp(defaultScaleY, offsetScale, t * (1.0f / sprintT));
            this.transform.localScale = defaultScale;
            this.transform.position = Vector3.zero;
            // The spring sinks along its up axis by half the fraction of height lost. A rest Y of
            // 1 squashed to 0.35 loses 0.65 and moves down 0.325, while the touching object moves
            // 0.8 of that fraction, which is 0.52.
            this.transform.position = defaultPos + (-1 * this.transform.up.normalized * ((defaultScaleY - defaultScale.y) / defaultScaleY) * 0.5f);
            if (obj != null)
            {
                obj.transform.position = Vector3.zero;
                obj.transform.position = defaultObjPos + (-1 * this.transform.up.normalized * ((defaultScaleY - defaultScale.y) / defaultScaleY) * 0.8f);
            }

        }, () =>
          {


              // Without a Rigidbody2D nothing is launched and no sound plays, but the rebound
              // still runs.
              if (rigid != null)
              {
                  if (obj != null && obj.CompareTag("Player"))
                  {
                      obj.GetComponent<HCharacterController>().HoldOff();
                      obj.GetComponent<HCharacterController>().animator.SetTrigger("jump");
                  }

                  AudioManager.Instance.PlayAudioClip(clip,mScenePos);

                  rigid.velocity = new Vector2(this.transform.up.normalized.x, this.transform.up.normalized.y) * Mathf.Sqrt(rigid.gravityScale * 2 * speed * 10.5f);
              }
              StartCoroutine(HTimer.InTimingPa(sprintT, t =>
              {
                  defaultScale.y = Mathf.Lerp(offsetScale, defaultScaleY, t * (1.0f / sprintT));
                  this.transform.localScale = defaultScale;
                  this.transform.position = Vector3.zero;
                  this.transform.position = defaultPos + (-1 * this.transform.up.normalized * ((defaultScaleY - defaultScale.y) / defaultScaleY) * 0.5f);
              }, () =>
                {
                    mCollider.isCast = true;
                }));
          }));
    }

    #endregion

}
