using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The player's controls, from the keys (A, D, J, I) and the on-screen buttons: -1 released, 0 held, 1 pressed
/// this frame.
/// </summary>
public class InputController : MonoBehaviour
{
    public static InputController Instance;

    public int KeyMoveLeft = -1;
    public int KeyMoveRight = -1;
    public int KeyJump = -1;
    public int KeySkill0 = -1;
    /// <summary>
    /// Presses that fell on the UI and must not reach the scene.
    /// </summary>
    public int clickCount;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        KeyMoveLeft = Key(KeyCode.A, KeyMoveLeft, false);
        KeyMoveRight = Key(KeyCode.D, KeyMoveRight, false);
        KeyJump = Key(KeyCode.J, KeyJump, true);
        KeySkill0 = Key(KeyCode.I, KeySkill0, true);
    }

    private static int Key(KeyCode key, int current, bool press)
    {
        if (Input.GetKeyDown(key))
        {
            return press ? 1 : 0;
        }
        if (Input.GetKeyUp(key))
        {
            return -1;
        }
        if (current == 1 && Input.GetKey(key))
        {
            return 0;
        }
        return current;
    }

    /// <summary>
    /// Counts the press when it fell on the UI.
    /// </summary>
    public void CheckParry()
    {
        clickCount = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject() ? 1 : 0;
    }
}
