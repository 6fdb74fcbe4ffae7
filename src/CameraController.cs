/*
 * Each LateUpdate, after the frame's movement, copies the active character's x and y to the
 * camera, keeping the camera's own z so the view depth stays fixed.
 */
using UnityEngine;

/// <summary>
/// Follows the current character.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instacne;

    public GameObject character;

    private void Awake()
    {
        Instacne = this;
    }

    private void LateUpdate()
    {
        if (character != null && character.activeInHierarchy)
        {
            Vector3 target = character.transform.position;
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }
}
