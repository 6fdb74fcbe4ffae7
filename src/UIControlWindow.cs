/*
 * Runs the in-game control window. On-screen buttons write press and release states into
 * InputController. The window also shows a tip line that clears itself, a timer, the current
 * player's skill count and skill sprite, and player portrait toggles. Each button has a click
 * listener that sets its key to 0 or 1 and an up listener that resets it to -1. When the window is
 * enabled during play, test or story status, and on restart, a curtain transition covers the scene
 * while InitGame.StartGame is called after a delay.
 */
using System.Dynamic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIControlWindow : HWindowBase
{
    public HUIButton button_left;
    public HUIButton button_right;
    public HUIButton button_jump;
    public HUIButton button_skill;
    public Sprite[] skillbuttonsprites;
    public UIToggleRoot toggles_Content;

    public Text text_time;

    public Text text_skillCount;
    public Text txt_tips;

    public GameObject toggleItem;
    public GameObject Curtain;
    public UIPanelLevelIntro panel_levelIntro;


    /// <summary>
    /// Seconds left before the tip text is cleared. Update counts it down and SetTextTips resets it
    /// to 3.
    /// </summary>
    private float cleartime = 3; //清空提示

    private int[] selfui; //自定义UI

    private bool isjumptrue = true;
    private bool canRestart = true;

    /// <summary>
    /// Compares lengths first, then the elements in order, and stops at the first difference. For
    /// example, {1,2} and {1,3} give false at index 1.
    /// </summary>
    public bool arrayEquals(int[] a1, int[] a2)
    {
        bool equal = true;
        if (a1.Length != a2.Length)
        {
            equal = false;
        }
        else
        {
            for (int i = 0; i < a1.Length; i++)
            {
                if (a1[i] != a2[i])
                {
                    equal = false;
                    break;
                }
            }
        }

        return equal;
    }


    public void MaskUI(int[] ui)
    {
        for (int i = 0; i < ui.Length; i++)
        {
            switch (ui[i])
            {
                case (int)UIList.Left:
                    break;
                case (int)UIList.Right:
                    break;
                case (int)UIList.Jump:
                    break;
                case (int)UIList.Skill:
                    break;
            }
        }
    }


    // Use this for initialization
    void Start()
    {
        button_left.AddOnClickListener(OnButtonLeftClick);
        button_right.AddOnClickListener(OnButtonRightClick);
        button_jump.AddOnClickListener(OnButtonJumpClick);
        button_skill.AddOnClickListener(OnButtonSkillClick);


        button_left.AddOnUpListener(OnButtonLeftUp);
        button_right.AddOnUpListener(OnButtonRightUp);
        button_jump.AddOnUpListener(OnButtonJumpUp);
        button_skill.AddOnUpListener(OnButtonSkillUp);
        Refresh_text_skillCount();
    }

    // Update is called once per frame
    void Update()
    {
        // While the counter is zero or above it only counts down. Once it drops below zero, the
        // tip is emptied every frame until SetTextTips sets it again.
        if (cleartime >= 0)
        {
            cleartime -= Time.deltaTime;
        }
        else
        {
            txt_tips.text = string.Empty;
        }
    }


    /// <summary>
    /// 设置提示
    /// </summary>
    /// <param name="txt"></param>
    public void SetTextTips(string txt)
    {
        txt_tips.text = txt;
        cleartime = 3; //清除3s后 提示
    }

    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        if (GameCenter.Instance.GameStatus == GameStatus.Gaming || GameCenter.Instance.GameStatus == GameStatus.Test || GameCenter.Instance.GameStatus == GameStatus.Story)
        {
            // ShowMaskCurtain calls StopAllCoroutines, so it must run before the delayed StartGame
            // is started, or it would cancel that call.
            ShowMaskCurtain();
            StartCoroutine(HTimer.Timing(0.55f, () => { InitGame.Instance.StartGame(); }));
        }
    }

        private void OnToggleSelect(int index)
        {
            // Switches the active character by toggle index, then refreshes the skill display for
            // the new character.
            CharacterManager.Instance.ChangePlayer(index);
            Refresh_text_skillCount();
        }

    /// <summary>
    /// 刷新技能
    /// </summary>
    public void Refresh_text_skillCount()
    {
        // Shows an empty string with no current player and "-" when the use count is over 100.
        // Otherwise it shows the count: 101 shows "-", and 100 shows "100".
        text_skillCount.text = "" + (CharacterManager.Instance.currentPlayer == null
                                       ? ""
                                       : CharacterManager.Instance.currentPlayer.mSkillUseCount > 100
                                           ? "-"
                                           : CharacterManager.Instance.currentPlayer.mSkillUseCount + "");

        // The sprite swap below needs a player, so it stops here when there is none.
        if (CharacterManager.Instance.currentPlayer == null)
        {
            return;
        }

        // Sprite 0 is used when the skill is switched off and sprite 1 for any other status, so
        // the array needs at least two entries. SetNativeSize resizes the image to the new sprite.
        if (CharacterManager.Instance.currentPlayer.skillStatus == SkillStatus.SwitchOFF)
        {
            button_skill.targetSprite.sprite = skillbuttonsprites[0];
            button_skill.targetSprite.SetNativeSize();
        }
        else
        {
            button_skill.targetSprite.sprite = skillbuttonsprites[1];
            button_skill.targetSprite.SetNativeSize();
        }
    }

    /// <summary>
    /// 按按钮控制左位移
    /// </summary>
    void OnButtonLeftClick()
    {
        // 0 marks the key as held. OnButtonLeftUp sets it back to -1 on release.
        InputController.Instance.KeyMoveLeft = 0;
    }


    /// <summary>
    /// 按按钮控制右位移
    /// </summary>
    void OnButtonRightClick()
    {
        InputController.Instance.KeyMoveRight = 0;
    }

    /// <summary>
    /// 按按钮控制跳跃
    /// </summary>
    void OnButtonJumpClick()
    {
        if (isjumptrue == true)
        {
            isjumptrue = false;
            // From the released state (-1), the key is set to 1 for a press and then to 0 through
            // a zero-delay HTimer.Timing run on InputController. From any other state it goes
            // straight to 0.
            if (InputController.Instance.KeyJump == -1)
            {
                InputController.Instance.KeyJump = 1;
                InputController.Instance.StartCoroutine(HTimer.Timing(0, () =>
                {
                    InputController.Instance.KeyJump = 0;
                }));
            }
            else
            {
                InputController.Instance.KeyJump = 0;
            }

            isjumptrue = true;
        }
    }

    /// <summary>
    /// 按按钮控制UI技能
    /// </summary>
    void OnButtonSkillClick()
    {
        // Uses the same press sequence as jump: -1 to 1, then 0 through a zero-delay timer. The
        // skill count is refreshed before the press is sent.
        if (InputController.Instance.KeySkill0 == -1)
        {
            Refresh_text_skillCount();
            InputController.Instance.KeySkill0 = 1;
            InputController.Instance.StartCoroutine(HTimer.Timing(0, () =>
            {
                InputController.Instance.KeySkill0 = 0;
            }));
        }
        else
        {
            InputController.Instance.KeySkill0 = 0;
        }
    }

    /// <summary>
    /// 角色头像显示
    /// </summary>
    /// <param name="info"></param>
    public void AddToggleItem(RoleInfo info)
    {
        // Spawns a portrait item under the toggle root and fills it from the role info.
        var item = Instantiate(toggleItem, toggles_Content.transform).GetComponent<UISelectPlayerItem>();
        item.SetImage(info);
        Refresh_text_skillCount();
    }


    public void ClearToggleItems()
    {
    }

    /// <summary>
    /// 按键按钮弹起
    /// </summary>
    void OnButtonLeftUp()
    {
        // -1 is the released state that the click handlers check for.
        InputController.Instance.KeyMoveLeft = -1;
    }

    void OnButtonRightUp()
    {
        InputController.Instance.KeyMoveRight = -1;
    }

    void OnButtonJumpUp()
    {
        InputController.Instance.KeyJump = -1;
    }

    void OnButtonSkillUp()
    {
        InputController.Instance.KeySkill0 = -1;
    }

    public void SetTimeText(string time)
    {
        text_time.text = time;
    }

    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void RestartGame()
    {
        if (canRestart == true)
        {
            canRestart = false;
            // Clean-up runs before StartGame, which runs 1 s later under the curtain; canRestart
            // blocks a second restart until then.
            CharacterManager.Instance.DestroyPlayers();
            EditMesh.Instance.ShutDownPhysics();
            InitGame.Instance.GameOver();
            ShowMaskCurtain();
            StartCoroutine(HTimer.Timing(1, () => { InitGame.Instance.StartGame(); canRestart = true; }));
            Refresh_text_skillCount();
        }
    }

    /// <summary>
    /// 游戏开始转场动画
    /// </summary>
    public void ShowMaskCurtain()
    {
        //设置开启
        Curtain.SetActive(true);
        // Cancels every coroutine this window started, including an earlier curtain or a pending
        // StartGame. This is why callers start their delayed work after this call.
        StopAllCoroutines();
        Transform cmask = Curtain.transform.Find("Mask");
        // The mask starts at zero scale. After 0.6 s, HTimer.InTiming runs for 0.5 s with a
        // callback that lerps the mask toward 800x800 and a second callback that turns the curtain
        // off. Each lerp closes about a Time.deltaTime share of the remaining gap, about 1/60 at
        // 60 fps.
        cmask.localScale = Vector3.zero;
        StartCoroutine(HTimer.Timing(0.6f, () =>
        {
            StartCoroutine(HTimer.InTiming(0.5f,
                () =>
                {
                    cmask.localScale = Vector3.Lerp(cmask.localScale, new Vector3(800, 800),
                        Time.deltaTime * 1f);
                },
                () =>
                {
                    //设置关闭
                    Curtain.SetActive(false);
                }));
        }));
    }
}
