/*
 * A hazard made of paired blocks that slide out to the left and right of the item and back again
 * in a loop, killing any player they touch. UpdateParameter rebuilds the blocks from the speed,
 * interval and count metas. HoldOn stops every coroutine and lays the blocks out fully extended,
 * and HoldOff starts the loop by retracting them. Play schedules one coroutine chain per pair, and
 * when the outermost pair finishes it waits the interval and calls Play with the opposite
 * direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class SretchBlockItem : SceneItemBase
{
    int count = 2;
    float intavel = 1f;
    float sertchSpeed = 2f;
    GameObject stretchObject;
    public List<GameObject> leftBlocks = new List<GameObject>();
    public List<GameObject> rightBlocks = new List<GameObject>();

    int directionMove = 0;

    public bool ismoveEnd = false;
    public int startIndex = 0;
    public int moveDireciton = 0;

    public override void HoldOff()
    {
        base.HoldOff();

        Play(1);
    }

    public void PlayerInner(int i, int direction)
    {
        // Retracting (direction 1) delays the inner pairs so that all pairs arrive together. With
        // count 2 and speed 2, pair 1 starts at once and travels for 1 s, while pair 0 waits 0.5 s
        // and travels for 0.5 s. Extending starts every pair at once.
        StartCoroutine(HTimer.Timing(direction == 1 ? (leftBlocks.Count - 1 - i) / sertchSpeed : 0, () =>
        {
            StartCoroutine(HTimer.InTiming((i + 1) / sertchSpeed, () =>
            {
                // Using step / distance as the lerp factor moves the block a fixed sertchSpeed *
                // deltaTime units per frame. Once the block arrives, the distance is zero, the
                // factor is infinite and Lerp clamps it to 1, which holds the block on its target.
                // The right block reuses the left block's distance because the pair is mirrored.
                float dis = Vector3.Distance(leftBlocks[i].transform.localPosition, direction == 1 ? Vector3.zero : Vector3.left * (i + 1));
                leftBlocks[i].transform.localPosition = Vector3.Lerp(leftBlocks[i].transform.localPosition, direction == 1 ? Vector3.zero : Vector3.left * (i + 1), Time.deltaTime * sertchSpeed * (1 / dis));
                rightBlocks[i].transform.localPosition = Vector3.Lerp(rightBlocks[i].transform.localPosition, direction == 1 ? Vector3.zero : Vector3.right * (i + 1), Time.deltaTime * sertchSpeed * (1 / dis));
            }
            , () =>
            {
                // Only the outermost pair restarts the cycle, so the direction flips once per
                // pass.
                if (i == leftBlocks.Count - 1)
                {
                    StartCoroutine(HTimer.Timing(intavel, () =>
                      {
                          Play(-directionMove);
                      }));
                }
            }));

        }));
    }

    public void Play(int direction = 1)
    {
        directionMove = direction;
        for (int i = leftBlocks.Count - 1; i >= 0; i--)
        {
            // PlayerInner indexes leftBlocks and rightBlocks together, so both lists must have the
            // same length; CreateBlock keeps this by building the blocks in pairs.
            PlayerInner(i, direction);
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        StopAllCoroutines();

        for (int i = 0; i < leftBlocks.Count; i++)
        {
            leftBlocks[i].SetActive(true);
            leftBlocks[i].transform.localPosition = new Vector3(-(i + 1), 0);
        }
        for (int i = 0; i < rightBlocks.Count; i++)
        {
            rightBlocks[i].SetActive(true);
            rightBlocks[i].transform.localPosition = new Vector3((i + 1), 0);
        }
    }



    public override void OnCreate()
    {
        base.OnCreate();
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        // The old blocks are destroyed before the metas are read, so the new count is built from
        // scratch.
        ClearBlock();
        MetaValue speedValue = values.Find(v => v.tag == "toggle_speed");
        if (speedValue != null)
        {
            this.sertchSpeed = float.Parse(speedValue.value);
        }

        MetaValue intervalValue = values.Find(v => v.tag == "slider_interval");
        if (intervalValue != null)
        {
            this.intavel = float.Parse(intervalValue.value);
        }

        MetaValue countValue = values.Find(v => v.tag == "toggle_count");
        if (countValue != null)
        {
            this.count = int.Parse(countValue.value);
        }

        CreateBlock();


    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        CreateBlock();
        return true;

    }

    /// <summary>
    /// 创建
    /// </summary>
    private void CreateBlock()
    {
        stretchObject = AssetManager.Instance.LoadGameObject("stretchBlock", "Effect/stretchBlock");
        #region 左方块
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(stretchObject);
            go.transform.SetParent(transform);
            go.transform.localPosition = new Vector3(-(i + 1), 0);
            go.GetComponent<SpriteRenderer>().flipX = false;
            // Outer blocks get lower sorting orders, so they draw behind the inner ones.
            go.GetComponent<SpriteRenderer>().sortingOrder = -(i + 1);
            go.GetComponentInChildren<SceneItemCollider>().SetTriggerEnterEvent(OnBlockTouchPlayer);
            leftBlocks.Add(go);
            Debug.Log(">>>>>" + i);
        }

        #endregion
        #region 右方块

        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(stretchObject);
            go.transform.SetParent(transform);
            go.transform.localPosition = new Vector3((i + 1), 0);
            go.GetComponent<SpriteRenderer>().flipX = true;
            go.GetComponent<SpriteRenderer>().sortingOrder = -(i + 1);
            go.GetComponentInChildren<SceneItemCollider>().SetTriggerEnterEvent(OnBlockTouchPlayer);
            rightBlocks.Add(go);
        }
        #endregion
    }

    private void ClearBlock()
    {
        for (int i = 0; i < leftBlocks.Count; i++)
        {
            GameObject.Destroy(leftBlocks[i]);
        }
        for (int i = 0; i < rightBlocks.Count; i++)
        {
            GameObject.Destroy(rightBlocks[i]);
        }

        leftBlocks.Clear();
        rightBlocks.Clear();
    }

    private void OnBlockTouchPlayer(GameObject g)
    {
        if (g.CompareTag("Player"))
        {
            g.GetComponent<CharacterBase>().PlayerDead();
        }
    }



}
