/*
 * Switches a one-way passage's colliders between blocking and pass-through according to the
 * configured direction and the motion of the body touching them. Init collects the child
 * colliders, then ThroughSquare attaches per-collider enter, stay and exit handlers and combines
 * per-collider lambdas into two delegates given to the separate pass-through trigger. The
 * SceneItemCollider and Collider2D arrays are read with the same index, so the child order must
 * pair them. Handlers read directionNum when they fire, so a later parameter change takes effect
 * without re-registering.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///       这是一个贴图开关路的 物体简陋通道
/// </summary>
public class SimplexChannel : SceneItemBase
{
    /// <summary>
    /// 角色站立碰撞
    /// </summary>
    public SceneItemCollider[] sceneItemCollider;
    //角色开关碰撞
    Collider2D[] simplexChannelCollison;
    /// <summary>
    /// 角色穿透碰撞TRIGGER 
    /// </summary>
    [SerializeField]
    SceneItemCollider sceneItemTrigger;
    /// <summary>
    /// 图片选择
    /// </summary>
    [SerializeField]
    Transform imageIcon;

    /// <summary>
    /// 0 up, 1 down, 2 left, 3 right, set by StopDirection; it stays 0 until a parameter arrives.
    /// </summary>
    int directionNum;//控制通道方向的参数
    Transform player;//玩家身上的相关组件
    int num;
    System.Action<GameObject> triggerEnter;
    System.Action<GameObject> triggerExit;
    /// <summary>
    /// The original collision-exit handler of each collider, kept so later replacement handlers can
    /// still run it.
    /// </summary>
    System.Action<GameObject>[] collisonExit;
                     /// <summary>
                     /// 初始化
                     /// </summary>
    protected override void Init()
    {
        base.Init();
        // The two searches must return matching counts and order, since collisonExit is sized from
        // the first and both arrays are indexed together.
        sceneItemCollider = transform.Find("simplexChannelCollison/Colliders").GetComponentsInChildren<SceneItemCollider>();
        simplexChannelCollison = transform.Find("simplexChannelCollison/Colliders").GetComponentsInChildren<Collider2D>();
        collisonExit = new System.Action<GameObject>[sceneItemCollider.Length];
        ThroughSquare();
    }
    /// <summary>
    /// 完成贯穿判定的方法
    /// </summary>
    void ThroughSquare()
    {
        for (int i = 0; i < sceneItemCollider.Length; i++)
        {
            TriggerEnterMethod(i);
            DiamondsBoxCollider(i);
        }
        // Registered after the loop because each += builds a new delegate; handing it over earlier
        // would pass only the lambdas added so far.
        sceneItemTrigger.SetTriggerEnterEvent(triggerEnter);
        sceneItemTrigger.SetTriggerExitEvent(triggerExit);
    }
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue toggle_bricktype = values.Find(v1 => { return v1.tag == "toggle_bricktype"; });
        if (toggle_bricktype != null)
        {
            // int.Parse throws unless the value is a plain integer such as 2.
            StopDirection(int.Parse(toggle_bricktype.value));
        }
    }
    /// <summary>
    /// 用于控制方向的方法
    /// </summary>
    /// <param name="direction">
    /// 0代表朝上方向
    /// 1代表朝下方向
    /// 2代表朝左方向
    /// 3代表朝右方向
    /// </param>
    void StopDirection(int direction)
    {
        directionNum = direction;
        // A value outside 0–3 is still stored but leaves the icon rotation unchanged, and
        // TriggerEnterMethod then always makes the collider a trigger.
        switch (direction)
        {
            case 0:
                imageIcon.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case 1:
                imageIcon.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case 2:
                imageIcon.localEulerAngles = new Vector3(0, 0, 90);
                break;
            case 3:
                imageIcon.localEulerAngles = new Vector3(0, 0, 270);
                break;
        }
    }
    public override void HoldOn()
    {
        base.HoldOn();
        for (int i = 0; i < sceneItemCollider.Length; i++)
        {
            simplexChannelCollison[i].isTrigger = true;
        }
    }
    public override void HoldOff()
    {
        base.HoldOff();
        for (int i = 0; i < sceneItemCollider.Length; i++)
        {
            simplexChannelCollison[i].isTrigger = true;
        }
    }
    /// <summary>
    /// 菱形方块的检测,碰撞盒
    /// </summary>
    private void DiamondsBoxCollider(int i)
    {
        // Captured by every closure built for collider i, so its stay, exit and pass-through
        // handlers share these flags; each collider has its own pair.
        int numleft = 0;
        int numup = 0;
        //检测
        sceneItemCollider[i].SetCollisonStayEvent(k =>
        {
            // Each stay callback from layer 12, 13 or CharacterClip raises the flag for the
            // current direction and registers a fresh exit handler.
            if (k.layer == 12 || k.layer == (int)LayerType.CharacterClip
            || k.layer == 13)
            {
                if (directionNum == 2 || directionNum == 3)
                {
                    numleft = 1;
                    sceneItemCollider[i].SetTriggerExitEvent(c =>
                    {
                        simplexChannelCollison[i].isTrigger = true;
                        numleft = 0;
                    });
                }
                if (directionNum == 0)
                {
                    numup = 1;
                    sceneItemCollider[i].SetCollisonExitEvent(c =>
                    {
                        // Reopens only when the leaving body is above the passage's position, then
                        // still calls the stored original handler.
                        if (c.transform.position.y > transform.position.y)
                        {
                            simplexChannelCollison[i].isTrigger = true;
                            numup = 0;
                        }
                        collisonExit[i](c);
                    });
                }
            }
        });
        //离开的时候
        sceneItemCollider[i].SetCollisonExitEvent(collisonExit[i] = b =>
        {
            // For layers 11 and 13 the if/else on numup decides last: with numleft 1 and numup 0
            // the collider is first made solid, then turned back into a trigger.
            if (b.layer == 11 || b.layer == 13)
            {
                if (numleft != 0 && directionNum != 1)
                {
                    simplexChannelCollison[i].isTrigger = false;
                }
                if (numup != 0)
                {
                    simplexChannelCollison[i].isTrigger = false;
                }
                else
                {
                    simplexChannelCollison[i].isTrigger = true;
                }
            }
            else
            {
                return;
            }
        });

        triggerEnter += c =>
        {
            // GetComponentInChildren also searches the object itself, so past this guard the
            // lookup below finds a Rigidbody2D.
            if (c.GetComponentInChildren<Rigidbody2D>() == null && c.GetComponent<Rigidbody2D>() == null)
            {
                return;
            }
            Vector2 velocity = c.GetComponentInChildren<Rigidbody2D>().velocity;
            if (c.layer == 11 || c.layer == 12
            || c.layer == (int)LayerType.CharacterClip || c.layer == 13)
            {
                if (numup != 0 || numleft != 0)
                {
                    if (directionNum == 0 && velocity.y > 0)
                    {
                        simplexChannelCollison[i].isTrigger = false;
                    }
                }
            }
            if (c.layer == 11 || c.layer == 12
            || c.layer == (int)LayerType.CharacterClip || c.layer == 13)
            {
                if (directionNum == 2 && velocity.x < 0)
                {
                    // Moving against a side passage opens every collider; as one lambda per
                    // collider is combined, this loop runs once per collider on each entry.
                    for (int j = 0; j < sceneItemCollider.Length; j++)
                    {
                        simplexChannelCollison[j].isTrigger = true;
                    }
                }
            }
            if (c.layer == 11 || c.layer == 12
            || c.layer == (int)LayerType.CharacterClip || c.layer == 13)
            {
                if (directionNum == 3 && velocity.x > 0)
                {
                    for (int j = 0; j < sceneItemCollider.Length; j++)
                    {
                        simplexChannelCollison[j].isTrigger = true;
                    }
                }
            }
        };
        triggerExit += c =>
        {
            if (c.layer == 11 || c.layer == 12
            || c.layer == (int)LayerType.CharacterClip || c.layer == 13)
            {
                if (numup != 0 || numleft != 0)
                {
                    if (c.transform.parent != null)
                    {
                        for (int j = 0; j < sceneItemCollider.Length; j++)
                        {
                            simplexChannelCollison[j].isTrigger = true;
                        }
                    }
                }
            }
        };
    }
    private void TriggerEnterMethod(int i)
    {
        sceneItemCollider[i].SetTriggerEnterEvent(g =>
        {
            if (g.GetComponentInChildren<Rigidbody2D>() == null && g.GetComponent<Rigidbody2D>() == null)
            {
                return;
            }
            // && binds tighter than ||, so the Rigidbody2D check applies only to layer 11; the
            // other layers rely on the guard above.
            if (g.GetComponentInChildren<Rigidbody2D>() != null
            && g.layer == 11 || g.layer == 12
            || g.layer == (int)LayerType.CharacterClip || g.layer == 13)
            {
                //初始化
                player = g.transform;
                Vector2 velocity = g.GetComponentInChildren<Rigidbody2D>().velocity;
               
                if (directionNum == 0)
                {
                    // A body falling or nearly still and more than 0.05 above the passage lands on
                    // it: the collider turns solid and the method stops.
                    if (velocity.y <= 0.05f)
                    {

                        if (player.position.y > transform.position.y + 0.05f)
                        {

                           
                            simplexChannelCollison[i].isTrigger = false;
                            return;
                        }
                    }
                    // Otherwise a parented body passes through; with the passage at y 0 and a
                    // rising body at y 0.5, 0.5 − 0.6 = −0.1 < 0.05, so the collider becomes a
                    // trigger.
                    if (player.position.y - 0.6f < transform.position.y + 0.05f && g.transform.parent != null)
                    {
                        simplexChannelCollison[i].isTrigger = true;
                    }
                }
                else if (directionNum == 1)
                {
                    // A downward passage blocks a body rising from below, and also a parented body
                    // more than 0.45 below its position.
                    if (velocity.y > 0 && player.position.y < transform.position.y + 0.05f)
                    {
                        simplexChannelCollison[i].isTrigger = false;
                    }
                    if (player.position.y + 0.5f < transform.position.y + 0.05f && g.transform.parent != null)
                    {
                        simplexChannelCollison[i].isTrigger = false;
                    }
                }
                else if (directionNum == 2)
                {
                    if (velocity.x > 0)
                    {
                        simplexChannelCollison[i].isTrigger = false;
                    }
                    // A stationary body is blocked, and the replaced exit handler reopens the
                    // collider when the body leaves, before running the original exit logic.
                    if (velocity.x == 0)
                    {
                        simplexChannelCollison[i].isTrigger = false;
                        sceneItemCollider[i].SetCollisonExitEvent(c =>
                        {
                            simplexChannelCollison[i].isTrigger = true;
                            collisonExit[i](c);
                        });
                    }
                }
                else if (directionNum == 3)
                {
                    if (velocity.x < 0)
                    {
                        simplexChannelCollison[i].isTrigger = false;
                    }
                    // Mirror of the left case: a body moving left or standing still is blocked.
                    if (velocity.x == 0)
                    {
                        simplexChannelCollison[i].isTrigger = false;
                        sceneItemCollider[i].SetCollisonExitEvent(c =>
                        {
                            simplexChannelCollison[i].isTrigger = true;
                            collisonExit[i](c);
                        });
                    }
                }
                else
                {
                    simplexChannelCollison[i].isTrigger = true;
                }
            }
            else
            {
                return;
            }
        });
    }
}
