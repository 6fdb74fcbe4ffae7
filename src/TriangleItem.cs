using UnityEngine;

/// <summary>
/// 三角形
/// </summary>
public class TriangleItem : SceneItemBase
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
