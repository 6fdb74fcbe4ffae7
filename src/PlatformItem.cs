/*
 * Moves a platform back and forth along one axis once HoldOff starts it. Update reverses it when
 * it gets farther than moveRange from startPos. The core trigger also reverses it when a
 * non-platform object lies in the direction of travel. Both paths swap startPos and endPos and
 * call OnTransferDirection, a hook for subclasses along with OnPlayerTouch. Objects colliding with
 * the main collider are parented to it so they ride along. HoldOn stops movement and puts the
 * platform back at mScenePos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlatformItem : SceneItemBase
{
    private Vector2 startPos;
    private Vector2 endPos;
    private Vector2 defaultDirection = Vector2.up;
    public bool isMove;
    public SceneItemCollider Scenecollider;
    public SceneItemCollider coreCollider;
    private Rigidbody2D rd2d;

    float speed = 0.2f;
    Vector2 direction = Vector2.up;
    float moveRange = 2;

    protected virtual void Start()
    {
        Scenecollider.SetCollisonEnterEvent(OnPlayerEnter);
        Scenecollider.SetCollisonExitEvent(OnPlayerExit);
        coreCollider.SetTriggerEnterEvent(OnTriggerOtherEnter);
        coreCollider.SetTriggerExitEvent(OnTriggerOtherExit);
        startPos = mScenePos;
    }

    protected void OnTriggerOtherEnter(GameObject other)
    {
        if (!other.CompareTag("PlatformItem") && isMove)
        {
            Vector2 start = transform.position;
            Vector2 towardOther = VectorNormalize(start, other.transform.position);
            // VectorNormalize returns an axis-aligned unit vector, so exact comparison with the
            // unit direction works.
            if (towardOther == direction)
            {
                direction = -direction;
                Vector2 oldEnd = endPos;
                endPos = startPos;
                startPos = oldEnd;
                OnTransferDirection(direction);
            }
            OnPlayerTouch(other);
        }
    }

    protected virtual void OnTransferDirection(Vector3 direction)
    {

    }

    protected void OnTriggerOtherExit(GameObject other)
    {
        if (!other.CompareTag("PlatformItem") && isMove)
        {
        }
    }

    protected virtual void OnPlayerTouch(GameObject player)
    {

    }

    void Update()
    {
        if (isMove)
        {
            transform.Translate(direction * speed * Time.deltaTime, Space.World);
            // Example: from startPos (0,0) moving up with range 2, the swap happens just past y =
            // 2. startPos becomes (0,2), and the downward leg ends just below y = 0.
            if (Vector2.Distance(startPos, transform.position) > moveRange)
            {
                Vector2 tempPos = endPos;
                endPos = startPos;
                startPos = tempPos;
                direction = -direction;
                OnTransferDirection(direction);
            }
        }
    }

    void OnPlayerEnter(GameObject player)
    {
        player.transform.SetParent(this.transform);
    }

    void OnPlayerExit(GameObject player)
    {
        player.transform.SetParent(null);
    }

    public override void HoldOff()
    {
        base.HoldOff();
        Debug.Log(2);
        isMove = true;
        startPos = mScenePos;
        // Direction is restored here rather than in HoldOn, so each run starts in the configured
        // direction.
        direction = defaultDirection;
        endPos = direction * moveRange + mScenePos;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        Debug.Log(1);
        isMove = false;
        startPos = mScenePos;
        transform.position = mScenePos;
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue directionMeta = values.Find((v1) => { return v1.tag == "toggle_direction"; });
        if (directionMeta != null)
        {
            direction = GetDirection(float.Parse(directionMeta.value));
            defaultDirection = direction;
        }
        MetaValue speedMeta = values.Find((v1) => { return v1.tag == "toggle_speed"; });
        if (speedMeta != null)
        {
            speed = float.Parse(speedMeta.value);
        }
        MetaValue moveMeta = values.Find((v1) => { return v1.tag == "slider_move"; });
        if (moveMeta != null)
        {
            moveRange = float.Parse(moveMeta.value);
            // endPos is rebuilt from the new range; HoldOff rebuilds it again when play starts.
            endPos = defaultDirection * moveRange + mScenePos;
        }
    }

    Vector2 GetDirection(float directionValue)
    {
        Vector2 result = Vector2.left;
        // The value is truncated, so 2.7 selects left; values outside 0 to 3 also fall back to
        // left.
        switch ((int)directionValue)
        {
            case 0: result = Vector2.up; break;
            case 1: result = Vector2.down; break;
            case 2: result = Vector2.left; break;
            case 3: result = Vector2.right; break;
        }
        return result;
    }

    Vector3 VectorNormalize(Vector3 start, Vector3 end)
    {
        Vector3 offset = end - start;
        Vector3 unit = Vector3.zero;

        // The axis follows the current travel direction, not the offset, so a vertical platform
        // compares only y. An offset of exactly zero yields down or left.
        if (direction.x == 0)
        {
            unit = offset.y > 0 ? Vector3.up : Vector3.down;
        }
        else
        {
            unit = offset.x > 0 ? Vector3.right : Vector3.left;
        }
        return unit;
    }
}
