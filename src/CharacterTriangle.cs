/*
 * A character whose skill turns it into a springboard. ExecuteSkill makes the body static, hides
 * its own collider, blocks its input and shows the board and its trigger. Any rigidbody that
 * enters the trigger is launched straight up at elastic. ExecuteSkillEnd undoes each of these
 * steps and plays the closing animation. Start wires the trigger callback and hides the trigger
 * until the skill runs.
 */
using UnityEngine;

/// <summary>
/// 撑杆
/// </summary>
public class CharacterTriangle : CharacterBase
{

    public GameObject board;

    private Rigidbody2D rigid2d;

    /// <summary>
    /// Upward speed given to whatever body the board launches.
    /// </summary>
    public float elastic;

    public SceneItemCollider boardCollider;

    public Collider2D selfCollider;

    // Use this for initialization
    void Start()
    {
        boardCollider.SetTriggerEnterEvent((obj) => { OnBoardTrigger(obj); });
        rigid2d = GetComponent<Rigidbody2D>();
        selfCollider = GetComponent<Collider2D>();
        // Kept hidden so that nothing is launched before the skill is used.
        boardCollider.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override bool ExecuteSkill()
    {
        base.ExecuteSkill();
        // Static so the board neither falls nor gets pushed while it is deployed.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        mHContoller.SetNullState(true);
        mHContoller.isCrtl = false;
        board.gameObject.SetActive(true);
        boardCollider.gameObject.SetActive(true);
        // With its own collider off, only the board trigger touches other objects.
        selfCollider.enabled = false;
        //撑竿音效


        AudioManager.Instance.PlayAudioClip(ChartManager.Instance.FindAudioInfoByID(26).Audiopath);
        return true;
    }

    protected override bool ExecuteSkillEnd()
    {
        base.ExecuteSkillEnd();
        transform.rotation = Quaternion.identity;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        mHContoller.isCrtl = true;
        board.gameObject.SetActive(false);
        selfCollider.enabled = true;
        boardCollider.gameObject.SetActive(false);
        AudioManager.Instance.PlayAudioClip(ChartManager.Instance.FindAudioInfoByID(26).Audiopath);
        mHContoller.PlayAnimation("fan", 1);
        // The null animator state stays on for 0.75 s so that "fan" can play before normal states
        // come back.
        StartCoroutine(HTimer.Timing(0.75f, () => {
            mHContoller.SetNullState(false);
        }));
        return true;
    }


    /// <summary>
    /// 当撑杆碰到带刚体的物体时直接进行弹射
    /// </summary>
    /// <param name="obj">碰撞物体</param>
    private void OnBoardTrigger(GameObject obj)
    {
        Rigidbody2D rigid = obj.GetComponent<Rigidbody2D>();
        if (rigid != null)
        {
            if (obj.CompareTag("Player"))
            {
                // Sets jumpCount to 1, which lets a launched player use the air-jump branch in
                // HCharacterController.Jump.
                obj.GetComponent<CharacterBase>().mHContoller.jumpCount = 1;
            }
            
            // Replaces the whole velocity, so any horizontal speed is dropped.
            rigid.velocity = Vector2.up* elastic;
            AudioManager.Instance.PlayAudioClip(ChartManager.Instance.FindAudioInfoByID(27).Audiopath);
            mHContoller.PlayAnimation("beicai", 1);
            // After 0.35 s, switches to "dao" starting at frame 17.
            StartCoroutine(HTimer.Timing(0.35f, () =>
            {
                mHContoller.PlayAnimation("dao", 1, 17);
            }));
        }
    }

}
