using UnityEngine;

/// <summary>
/// Turns about its axis at speed degrees a second while IsTrun is on.
/// </summary>
public class HRotateItem : MonoBehaviour
{
    public Vector3 axis = Vector3.forward;
    public float speed;
    private bool isTrun;

    public bool IsTrun
    {
        set { isTrun = value; }
    }

    private void Update()
    {
        if (isTrun)
        {
            transform.Rotate(axis, speed * Time.deltaTime);
        }
    }
}
