using UnityEngine;

/// <summary>
/// The arrow an arrow tower shoots: flies level in its direction, kills a character it hits and stops at a wall.
/// </summary>
public class arrow1309 : MonoBehaviour
{
    private Vector3 velocity;

    public void Launch(int direction, int speed)
    {
        velocity = new Vector3(direction * speed, 0, 0);
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Abs(scale.x) * (direction < 0 ? -1 : 1), scale.y, scale.z);
    }

    private void Update()
    {
        transform.position += velocity * Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CharacterBase character = other.GetComponent<CharacterBase>();
            if (character != null)
            {
                character.PlayerDead();
            }
        }
        else if (!other.isTrigger && other.attachedRigidbody == null && other.GetComponentInParent<SceneItemTower>() == null)
        {
            // A wall (a solid box with no body, as the tower counts one) stops the arrow.
            gameObject.SetActive(false);
        }
    }
}
