using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Whether a character's skill is running.
/// </summary>
public enum SkillStatus
{
    SwitchOFF,
    SwitchON
}

/// <summary>
/// Told of a character's death; may revive it (a checkpoint).
/// </summary>
public interface IPlayerLifeCycleListener
{
    void OnPlayerDead();
    bool OnCheckPlayerRebirth(CharacterBase character);
}

/// <summary>
/// A playable character: its speeds, jump height and skill. Set up in Awake, since a character class may have
/// its own Start.
/// </summary>
public class CharacterBase : MonoBehaviour
{
    public string UID;
    public float moveSpeed = 3f;
    public float moveLeftSpeed = 3f;
    public float moveRightSpeed = 3f;
    public float jumpHeight = 2f;
    public HCharacterController mHContoller;
    public int mSkillUseCount;
    public SkillStatus skillStatus = SkillStatus.SwitchOFF;

    private void Awake()
    {
        if (mHContoller == null)
        {
            mHContoller = GetComponent<HCharacterController>();
        }
    }

    public virtual void OnFallDownGround()
    {
    }

    public virtual void OnJump()
    {
    }

    public virtual void OnMove(Vector2 direction)
    {
    }

    /// <summary>
    /// Starts the skill (spending a use) or ends the running one.
    /// </summary>
    public void UseSkill()
    {
        if (skillStatus == SkillStatus.SwitchOFF)
        {
            if (mSkillUseCount <= 0 || !ExecuteSkill())
            {
                return;
            }
            mSkillUseCount--;
            skillStatus = SkillStatus.SwitchON;
        }
        else if (ExecuteSkillEnd())
        {
            skillStatus = SkillStatus.SwitchOFF;
        }
        UIControlWindow window = HWindowManager.Instance.GetWindow<UIControlWindow>();
        if (window != null)
        {
            window.Refresh_text_skillCount();
        }
    }

    protected virtual bool ExecuteSkill()
    {
        return true;
    }

    protected virtual bool ExecuteSkillEnd()
    {
        return true;
    }

    /// <summary>
    /// Back to the start of a run: shown, still, skill off, free to move.
    /// </summary>
    public void PlayerReset()
    {
        if (skillStatus == SkillStatus.SwitchON)
        {
            ExecuteSkillEnd();
            skillStatus = SkillStatus.SwitchOFF;
        }
        gameObject.SetActive(true);
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body != null)
        {
            body.velocity = Vector2.zero;
        }
        SetToggle(true);
    }

    /// <summary>
    /// Dies: its character toggle is no longer free; a checkpoint may revive it.
    /// </summary>
    public void PlayerDead()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        SetToggle(false);
        CharacterManager.Instance.PlayerDead(this);
        if (gameObject.activeSelf)
        {
            SetToggle(true);
        }
    }

    private void SetToggle(bool free)
    {
        UIControlWindow window = HWindowManager.Instance.GetWindow<UIControlWindow>();
        int index = CharacterManager.Instance == null ? -1 : CharacterManager.Instance.GetPlayerIndex(this);
        if (window == null || index < 0)
        {
            return;
        }
        Toggle[] toggles = window.toggles_Content.GetComponentsInChildren<Toggle>(true);
        if (index < toggles.Length)
        {
            toggles[index].interactable = free;
        }
    }
}
