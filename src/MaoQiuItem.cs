/*
 * Builds a ring of deadly balls around root that turns while the item is not held. UpdateParameter
 * destroys the current balls, reads direction, speed and count, then rebuilds them through
 * CreateMq, which also runs when the item is first dragged in. Each ball kills a player it
 * collides with. Update alternately pulls all balls in toward the centre and sends them back out
 * to their spawn spots.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaoQiuItem : SceneItemBase
{
    public GameObject Center;
    public Transform root;
    private GameObject ballPrefab;

    private bool isNextToCore;

    List<GameObject> balls = new List<GameObject>();
    List<Vector3> originPos = new List<Vector3>();

    public int direction = -1;
    public float speed = 10;
    public int mqCount = 3;

    protected override void Init()
    {
        base.Init();
        ballPrefab = AssetManager.Instance.LoadGameObject("Maoqiu", "Maoqiu");
    }

    public override void HoldOff()
    {
        base.HoldOff();
        Center.SetActive(false);
    }

    public override void HoldOn()
    {
        base.HoldOn();
        Center.SetActive(true);
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        ClearMQ();

        MetaValue directionMeta = values.Find((v1) => { return v1.tag == "toggle_direction"; });
        if (directionMeta != null)
        {
            direction = int.Parse(directionMeta.value);
        }
        MetaValue speedMeta = values.Find((v1) => { return v1.tag == "toggle_speed"; });
        if (speedMeta != null)
        {
            // The toggle value is scaled by ten, so 3 gives 30 degrees per second.
            speed = float.Parse(speedMeta.value) * 10f;
        }
        MetaValue countMeta = values.Find((v1) => { return v1.tag == "toggle_count"; });
        if (countMeta != null)
        {
            mqCount = int.Parse(countMeta.value);
        }
        CreateMq();
    }

    private void Update()
    {
        if (!isHold)
        {
            root.Rotate(-direction * Vector3.back, speed * Time.deltaTime);
            for (int i = 0; i < balls.Count; i++)
            {
                // Spinning each ball by the opposite angle cancels the ring's turn, so balls keep
                // their world orientation while orbiting.
                balls[i].transform.Rotate(direction * Vector3.back * speed * Time.deltaTime, Space.Self);

                // isNextToCore is one flag shared by all balls. The pull toward radius 0.5 runs
                // until some ball is within 0.6 of the centre; then every ball heads back to its
                // originPos until one is within 0.1 of it.
                if (Vector3.Distance(balls[i].transform.localPosition, Vector3.zero) > 0.6f && !isNextToCore)
                {
                    // Each frame covers Time.deltaTime × 1.2 of the remaining gap, about 2% at 60
                    // fps, so distances only approach 0.5 and the 0.6 threshold ends the phase.
                    balls[i].transform.localPosition = Vector3.Lerp(balls[i].transform.localPosition, (balls[i].transform.localPosition - Vector3.zero).normalized * 0.5f, Time.deltaTime * 1.2f);
                }
                else
                {
                    isNextToCore = true;
                }

                if (isNextToCore && Vector3.Distance(balls[i].transform.localPosition, originPos[i]) > 0.1f)
                {
                    balls[i].transform.localPosition = Vector3.Lerp(balls[i].transform.localPosition, originPos[i], Time.deltaTime * 1.2f);
                }
                else
                {
                    isNextToCore = false;
                }
            }
        }
    }


    /// <summary>
    /// 清除昨日孤鸿影
    /// </summary>
    public void ClearMQ()
    {
        if (balls.Count <= 0)
            return;

        // Runs before UpdateParameter changes mqCount, so the count still matches the balls built
        // last time.
        for (int i = 0; i < mqCount; i++)
        {
            Destroy(balls[i]);
        }
        originPos.Clear();
        balls.Clear();
    }


    public void CreateMq()
    {
        ballPrefab = AssetManager.Instance.LoadGameObject("Maoqiu", "Maoqiu");
        for (int i = 0; i < mqCount; i++)
        {
            var mq = Instantiate(ballPrefab);
            mq.transform.SetParent(root);
            // Every ball starts two units left of root before being rotated into its slot.
            mq.transform.localPosition = Vector3.left * 2f;
            mq.transform.localRotation = Quaternion.identity;
            // Balls are spread evenly: 3 balls sit 120 degrees apart.
            mq.transform.RotateAround(transform.localPosition, Vector3.back, (360f / mqCount) * (i + 1));
            mq.GetComponent<SceneItemCollider>().SetCollisonEnterEvent((g) =>
            {
                if (g.CompareTag("Player"))
                {
                    g.GetComponent<CharacterBase>().PlayerDead();
                }
            });
            originPos.Add(mq.transform.localPosition);
            balls.Add(mq);
        }
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        CreateMq();
        return true;
    }
}
