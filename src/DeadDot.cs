using UnityEngine;

public class DeadDot : MonoBehaviour
{


    public SceneItemCollider ItemCollider;
    // Use this for initialization
    void Start()
    {
        // Only objects tagged Player are killed; they must carry a CharacterBase.
        ItemCollider.SetTriggerEnterEvent((g) =>
        {

            if (g.CompareTag("Player"))
            {
                g.GetComponent<CharacterBase>().PlayerDead();
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
