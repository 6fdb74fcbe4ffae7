using UnityEngine;

/// <summary>
/// 荆棘
/// </summary>
public class ThornbushItem : SceneItemBase
{
    public SceneItemCollider Collider;
    public SceneItemCollider ColliderTriger;
    // Start is called before the first frame update
    void Start()
    {
        // Solid contact and trigger enter/stay all kill the player, so standing inside still
        // counts.
        Collider.SetCollisonEnterEvent(OnCollisonItem);
        ColliderTriger.SetTriggerEnterEvent(OnCollisonItem);
        ColliderTriger.SetTriggerStayEvent(OnCollisonItem);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisonItem(GameObject palyer)
    {
        if (palyer.CompareTag("Player"))
        {
            palyer.GetComponent<CharacterBase>().PlayerDead();
        }
    }
}
