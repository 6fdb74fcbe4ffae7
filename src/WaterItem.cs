/*
 * A water jet that, when switched on, shows a column of water that lifts bodies and plays an
 * animation on the player. Init wires three trigger zones: the top one changes the player's
 * gravity, the action one switches animations, and the item one pushes bodies up and toward the
 * jet's centre. Each frame a raycast trims the column to the first solid surface above it, and the
 * slider_height meta sets the column's full length.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 水
/// </summary>
public class WaterItem : SceneItemBase
{
    public GameObject water;
    public GameObject bottom;
    public SpriteRenderer srenderer;
    public Sprite[] sprites;
    public SceneItemCollider itemCollider;
    public SceneItemCollider topcollider;
    public SceneItemCollider actionCollider;
    GameObject target;

    float offsetheight = 2;
    float interval;
    float speed = 2;
    float height = 3;



    public override void HoldOff()
    {
        base.HoldOff();
    }
    public override void HoldOn()
    {
        base.HoldOn();
        // Holding turns the jet off.
        this.Switch(false);

    }
    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        water.SetActive(false);
        srenderer.sprite = sprites[0];
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        water.SetActive(true);
        srenderer.sprite = sprites[1];
    }
    protected override void Init()
    {
        base.Init();
        // Top zone lowers player gravity to 1 and restores 3.69, the characters' own gravity, on exit.
        topcollider.SetTriggerEnterEvent((obj) => { if (obj.CompareTag("Player")) obj.GetComponent<Rigidbody2D>().gravityScale = 1; });
        topcollider.SetTriggerExitEvent((g) => { if (g.CompareTag("Player")) g.GetComponent<Rigidbody2D>().gravityScale = 3.69f; });
        actionCollider.SetTriggerEnterEvent((g) => { if (g.CompareTag("Player")) g.GetComponent<CharacterBase>().mHContoller.PlayAnimation("full", 1, 10); });
        actionCollider.SetTriggerExitEvent((g) => { if (g.CompareTag("Player")) g.GetComponent<CharacterBase>().mHContoller.ChangeAnimatorClip("idle"); });

        // Entering stops a body dead. While it stays, every body except an insect gets an upward
        // speed of 4, and its x eases toward the jet's centre at a factor of deltaTime * 6.
        itemCollider.SetTriggerEnterEvent((g) => { if (g.GetComponent<Rigidbody2D>()) g.GetComponent<Rigidbody2D>().velocity = Vector2.zero; });
        itemCollider.SetTriggerExitEvent((g) => { });
        itemCollider.SetTriggerStayEvent((g) => { if (g.GetComponent<Rigidbody2D>() && !g.CompareTag("insect")) { var ve = g.GetComponent<Rigidbody2D>().velocity; g.GetComponent<Rigidbody2D>().velocity = new Vector2(ve.x, 4); g.transform.position = Vector3.Lerp(g.transform.position, new Vector3(this.transform.position.x, g.transform.position.y), Time.deltaTime * 6); } });
    }


    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="values"></param>
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue intervalValue = values.Find(v => v.tag == "slider_interval");
        if (intervalValue != null)
        {
            this.interval = float.Parse(intervalValue.value);
        }
        MetaValue heightValue = values.Find(v => v.tag == "slider_height");
        if (heightValue != null)
        {
            this.height = float.Parse(heightValue.value);
        }

        InitParameter();
    }

    private void InitParameter()
    {
        // The column scales by 0.49 per unit of height, so the default height of 3 gives a Y scale
        // of 1.47.
        water.transform.localScale = new Vector3(1, height * 0.49f);
    }

    public override void OnCreate()
    {
        base.OnCreate();
    }
    // Update is called once per frame
    void Update()
    {
        // Cast upward over the jet height against the CharacterClip layer only.
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position, Vector2.up, height, 1 << (int)LayerType.CharacterClip);
        // A zero hit point is taken as no hit, so the column gets its full length and its
        // colliders are sized from height. For example, height 6 gives a water collider 2.0 tall,
        // an action collider 1.77 tall and the bottom at -1.85.
        if (hit.point == Vector2.zero)
        {
            water.transform.localScale = new Vector3(1, height * 0.49f);
            water.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 1.9f + (height - 3) / 30);
            actionCollider.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 1.8f - (height - 3) / 100);
            bottom.transform.localPosition = new Vector3(0, -1.8f - (height - 3) / 60);
        }
        else if (hit.rigidbody == null)
        {
            // A surface with no rigidbody cuts the column at the hit distance; a hit on a body
            // that has one leaves the previous scale in place.
            water.transform.localScale = new Vector3(1, Vector2.Distance(this.transform.position, hit.point) * 0.49f);
        }
    }
}
