using UnityEngine;


/// <summary>
/// 起点

/// </summary>
public class StartPointItem : SceneItemBase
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
