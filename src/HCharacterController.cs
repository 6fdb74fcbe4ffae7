/*
 * Drives one character each frame. Update checks for ground, restores or keeps slowed speeds,
 * flips the skeleton and eases velocityDelta toward the input direction. LateUpdate sets the idle
 * flags, reads jump and move input, fires the skill and clamps the fall speed. isHold stops input
 * handling in both methods, and isCrtl gates jumping and moving. Move builds the horizontal
 * velocity from a tiny input nudge plus velocityDelta plus velocityDeltaOutSide. SpeedDown has to
 * be called again before every Update to keep its effect, because Update clears isSpeedDown each
 * frame.
 */
using UnityEngine;
/// <summary>
/// 角色控制器
/// </summary>
public class HCharacterController : MonoBehaviour {

    //是否受按键控制
    public bool isCrtl = true;

    /// <summary>
    /// When false, LateUpdate skips Move but still jumps.
    /// </summary>
    public bool isMove = true;

    /// <summary>
    /// Chooses how idle_move is driven: by actual rigidbody speed while grounded, or by whether
    /// velocityDelta is non-zero.
    /// </summary>
    public bool isPlayMoveAnimation = true;
    //刚体组件
    private Rigidbody2D mRigidbody;
    //角色信息
    public CharacterBase character;

    /// <summary>
    /// Set by CharacterManager on characters that are not being controlled. Held characters skip
    /// input, velocity easing and the skill.
    /// </summary>
    public bool isHold;
    //角色碰撞器
    public SceneItemCollider siCollider;
    //是否在地面
    public bool isGround;

    public HSkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Mirrored to the facing side every LateUpdate, then probed for an edge.
    /// </summary>
    public Transform foot;
    /// <summary>
    /// 跳跃次数
    /// </summary>
    public int jumpCount = 1;
    /// <summary>
    /// 跳跃偏移量
    /// </summary>
    public float jumpOffset = 0.6f;
    /// <summary>
    /// 角色宽度偏移
    /// </summary>
    public float widthOffset = 0.8f;
    /// <summary>
    /// 角色速度变化
    /// </summary>
    public float speedOffset = 20f;
    /// <summary>
    /// 角色速度v2
    /// </summary>
    public Vector2 Velocity
    {
        get
        {
            // Also caches the rigidbody velocity in the private velocity field.
            velocity = mRigidbody.velocity;
            return velocity;
        }
    }

    //上限速度
    public float fallspeedlimit = -5f;

    //当前跳跃次数
    private int currentJumpCount = 0;

    //当前速度
    private Vector2 velocity;
    //相互作用影响的速度
    public Vector2 velocityDelta = Vector2.zero;

    /// <summary>
    /// Added unchanged in Move and never reset here, so whoever sets it must also clear it.
    /// </summary>
    public Vector2 velocityDeltaOutSide = Vector2.zero;

    private AudioClip jumpAudio;

    private AudioClip moveAudio;

    private float moveAudiotime = 0.313f;

    /// <summary>
    /// PlayMoveAudio adds deltaTime to this until it reaches moveAudiotime, then wraps it back to
    /// 0.
    /// </summary>
    private float movetime = 0.313f;

    /// <summary>
    /// Set by SpeedDown and cleared by Update. This keeps slowed speeds for one Update per call.
    /// </summary>
    private bool isSpeedDown;

    /// <summary>
    /// True only in frames where Move saw left or right input. The next Update then eases toward
    /// full speed instead of decaying.
    /// </summary>
    private bool isMoveControl;

    public Animator animator;

    public Vector2 direction;

    /// <summary>
    /// Non-zero allows one air jump. It is raised by a ground jump or by landing on the specially
    /// named colliders, and cleared by the air jump. Walking off an edge without jumping leaves it
    /// at 0, so no air jump is possible.
    /// </summary>
    private int numbers=0;

    //角色动画状态

    public IAnimationState currentState;

    // Use this for initialization
    void Start () {
        mRigidbody = GetComponent<Rigidbody2D>();
        character = GetComponent<CharacterBase>();

        jumpAudio = AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(30).Audiopath);
        moveAudio = AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(33).Audiopath);
        animator = GetComponent<Animator>();

        siCollider = GetComponent<SceneItemCollider>();
        if (siCollider != null)
        {
            siCollider.SetCollisonEnterEvent((go) => { });
        }

        direction = Vector3.right;
    }

    private void CheckIsGround() {
        // A 0.2 x 0.1 box, jumpOffset below the pivot along -up. Only the first collider found is
        // examined, and a Player-tagged one never counts as ground.
        Collider2D[] colliders = Physics2D.OverlapBoxAll(transform.position + (-transform.up * jumpOffset), new Vector2(0.2f, 0.1f), 0f);
        if (colliders.Length > 0 && !colliders[0].CompareTag("Player"))
        {
            // Landing logic runs only on the change from airborne to grounded, so OnFallDownGround
            // fires once per landing.
            if (!isGround)
            {
                // Solid colliders with these names do not count as ground. Trigger colliders with
                // these names change nothing.
                if (colliders[0].name == "1308Body"||colliders[0].name == "1308Body1"|| colliders[0].name == "1104")
                {
                    if (!colliders[0].isTrigger)
                    {
                        isGround = false;
                        Debug.LogError("来了老铁");
                    }
                }
                else if (colliders[0].name=="1008s"||colliders[0].name == "1008")
                {
                    // Landing on these names also allows an air jump, through numbers.
                    numbers++;
                    character.OnFallDownGround();
                    isGround = true;
                    jumpCount = 1;
                }
                else
                {
                    character.OnFallDownGround();
                    isGround = true;
                    jumpCount = 1;
                }
            }
        }
        else
        {
            isGround = false;
        }

        // "down" stays true for as long as the character is airborne.
        ChangeAnimatorState("down", !isGround);
    }
	
    void Update()
    {
        CheckIsGround();
        //对冲撞影响
        if (!isSpeedDown)
        {
            // Restores full speed unless SpeedDown ran since the last Update.
            character.moveLeftSpeed = character.moveSpeed;
            character.moveRightSpeed = character.moveSpeed;
        }
        isSpeedDown = false;

        if (skeletonAnimation != null && direction == Vector2.left)
        {
            skeletonAnimation.FlipX = false;
        }
        else if(skeletonAnimation != null && direction == Vector2.right)
        {
            // The skeleton is flipped when facing right and unflipped when facing left.
            skeletonAnimation.FlipX = true;
        }
        ChangeAnimatorState("idle_move",isPlayMoveAnimation? Mathf.Abs(mRigidbody.velocity.x) >= 0.4f&& isGround: velocityDelta != Vector2.zero);

        // velocityDelta stays frozen while the character is held.
        if (isHold)
        {
            return;
        }

        //对按键影响
        if (isMoveControl)
        {
            // Lerp factor is deltaTime * speedOffset. At 60 fps with speedOffset 20 that is about
            // 0.33, so each frame closes a third of the gap. Lerp clamps a factor above 1.
            velocityDelta = Vector2.Lerp(velocityDelta, direction * character.moveSpeed, Time.deltaTime * speedOffset);
        }
        else if (Vector2.Distance(velocityDelta, Vector2.zero) > 0.1f)
        {
            // Decays the same way until within 0.1 of zero, then snaps to zero below.
            velocityDelta = Vector2.Lerp(velocityDelta, Vector2.zero, Time.deltaTime * speedOffset);
        }
        else
        {
            velocityDelta = Vector2.zero;
        }

        

    }

    //人物移动及控制
    void LateUpdate()
    {
        //跳跃
        foot.localPosition = new Vector3(- Mathf.Abs(foot.localPosition.x) * ( direction.x == 0? 1: direction.x), foot.localPosition.y);
        // Zero direction and distance make this an overlap test at the foot, on every layer except
        // 11. A zero hit point is read as no ground under the foot.
        RaycastHit2D result = Physics2D.CircleCast(foot.position, 0.05f, Vector2.zero, 0, ~(1 << 11));
        if (result.point == Vector2.zero && Velocity == Vector2.zero)
        {
            
            ChangeAnimatorState("idle_edge", true);
            ChangeAnimatorState("idle", false);
        }
        else
        {
            ChangeAnimatorState("idle_edge", false);
            ChangeAnimatorState("idle", isGround);
        }

        // Held characters still update the idle flags above but take no input.
        if (isHold)
        {
            ChangeAnimatorState("idle_move", false);
            return;
        }

        if (isCrtl)
        {
            Jump();
            if (isMove)
            {
                Move();
            }
        }
        else
        {
            // Without control the horizontal speed is zeroed and the vertical speed is kept.
            mRigidbody.velocity = mRigidbody.velocity.y * Vector2.up;
        }
        //释放技能
        Skill();

        // Caps falling speed. Example: y = -8 becomes -5 with the default fallspeedlimit.
        mRigidbody.velocity = new Vector2(mRigidbody.velocity.x , mRigidbody.velocity.y < fallspeedlimit ? fallspeedlimit : mRigidbody.velocity.y);
    }

    /// <summary>
    /// 玩家速度降低0-0.5
    /// </summary>
    public void SpeedDown(Vector3 direc,Vector3 start,float distance,float speed)
    {

        isSpeedDown = true;

        // Only exactly left or right changes speeds; any other direc only sets the flag. Example:
        // moveSpeed 4, speed 0.5 gives moveLeftSpeed 2 and moveRightSpeed 6.
        if (direc == Vector3.left)
        {
            character.moveLeftSpeed = (1f - speed) * character.moveSpeed;
            character.moveRightSpeed = (speed) * character.moveSpeed + character.moveSpeed;
            if (!isMoveControl)
            {
                Vector2 deltaV = Vector2.zero;
                // Push fades with distance from start. Example: moveSpeed 4, speed 0.5, 1 unit of
                // distance 4 gives 2 * 0.75 = 1.5.
                deltaV.x = character.moveSpeed * speed * (1 - Vector3.Distance(start, transform.position) / distance);
                velocityDelta = deltaV;
            }
        }
        else if(direc == Vector3.right)
        {
            character.moveRightSpeed = (1f - speed) * character.moveSpeed;
            character.moveLeftSpeed = (speed) * character.moveSpeed + character.moveSpeed;
            if (!isMoveControl)
            {
                Vector2 deltaV = Vector2.zero;
                // Same fade with the sign flipped, and the travelled distance reduced by 0.5
                // first.
                deltaV.x = -character.moveSpeed * speed * (1 - (Vector3.Distance(start, transform.position) - 0.5f) / distance);
                velocityDelta = deltaV;
            }
        }
        
    }


    /// <summary>
    /// 跳跃控制
    /// </summary>
    void Jump()
    {
        if (InputController.Instance.KeyJump == 1)
        {
            Debug.LogError("这个是："+isGround);
            // Same box as CheckIsGround, but limited by a layer mask.
            Collider2D[] colliders = Physics2D.OverlapBoxAll(transform.position + (-transform.up * jumpOffset), new Vector2(0.2f, 0.1f), 0f, 1 << 2 | 1 << (int)LayerType.CharacterClip | 1 << 10 | 1 << 12);
            if (colliders.Length > 0 && isGround)
            {
                
                numbers++;
                Debug.Log(colliders[0].gameObject.name);
                // Aborts when the first overlap is this same character's own collider.
                if (colliders[0].GetComponent<CharacterBase>() != null &&colliders[0].GetComponent<CharacterBase>().UID == character.UID)
                {
                    return;
                }
                
                jumpCount = 1;
                float poolHeight = 0f;
                isGround = false;
                ChangeAnimatorState("jump");
                character.OnJump();
                AudioManager.Instance.PlayAudioClip(jumpAudio);
				// v = sqrt(2 g h) with g = |gravityScale| * 10.5 and poolHeight 0. Example:
				// gravityScale 1, jumpHeight 2 gives sqrt(42) ≈ 6.48 along up.
				mRigidbody.velocity = transform.up.normalized * Mathf.Sqrt(Mathf.Abs(mRigidbody.gravityScale) * 2f * (poolHeight + character.jumpHeight) * 10.5f);

            }else if(jumpCount > 0&&numbers!=0)
            {
                
                // The air jump uses up both jumpCount and numbers.
                numbers = 0;
                jumpCount = 0;
                float poolHeight = 0f;
                //如果是速度为0 则不改变速度
                if (mRigidbody.velocity != Vector2.zero)
                {
                    mRigidbody.velocity = transform.up.normalized * Mathf.Sqrt(Mathf.Abs(mRigidbody.gravityScale) * 2f * (poolHeight + character.jumpHeight) * 10.5f);
                }
                character.OnJump();

                ChangeAnimatorState("jump");
                AudioManager.Instance.PlayAudioClip(jumpAudio);
            }

        }
    }

    /// <summary>
    /// 播放移动音乐
    /// </summary>
    public void PlayMoveAudio()
    {
        if (movetime < moveAudiotime)
        {
            movetime += Time.deltaTime;
        }
        else
        {
            movetime = 0;
        }
    }

    /// <summary>
    /// 改变动画状态
    /// </summary>
    /// <param name="state">状态名称</param>
    public void ChangeAnimatorState(string state)
    {
        if(animator != null)
        {
            animator.SetTrigger(state);
        }
    }
    public void ChangeAnimatorState(string state ,bool isTrue)
    {
        if (animator != null)
        {
            animator.SetBool(state, isTrue);
        }
    }
    /// <summary>
    /// 改变动画状态
    /// </summary>
    /// <param name="state">动画状态名称</param>
    public void ChangeAnimatorClip(string state)
    {
        if (animator != null)
        {
            
            animator.Play(state);
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="name">动画名</param>
    /// <param name="loop">循环次数</param>
    /// <param name="frame">跳转帧数</param>
    public void PlayAnimation(string name , int loop ,uint frame = 0)
    {
        // Stops the previous state before starting the new one.
        if(currentState == null ||currentState != skeletonAnimation.GetState(name))
        {
            if (currentState != null)
            {
                currentState.Stop();
            }
            currentState = skeletonAnimation.GotoAndPlayByFrame(name,loop, frame);
        }
    }

    public void StopAnimation(string name,uint frame)
    {
        if (currentState == null || currentState != skeletonAnimation.GetState(name))
        {
            currentState = skeletonAnimation.GotoAndStopByFrame(name, frame);
        }
    }
    /// <summary>
    /// 控制角色移动
    /// </summary>
    void Move()
    {
        isMoveControl = false;
        Vector2 velocity = mRigidbody.velocity;
        // A value of 0 means the key is active here. Left is checked first, so it wins when both
        // are active. The ±0.01 only sets the direction; the real speed comes from velocityDelta.
        velocity.x = InputController.Instance.KeyMoveLeft == 0? -0.01f : InputController.Instance.KeyMoveRight == 0 ? 0.01f : 0 ;
        if(velocity.x != 0)
        {
            direction = velocity.x > 0 ? Vector2.right : Vector2.left;
            isMoveControl = true;
        }
        mRigidbody.velocity = velocity + velocityDelta+ velocityDeltaOutSide;
        if (isMoveControl&& isGround)
        {
            PlayMoveAudio();
            character.OnMove(direction);
        }
    }

    /// <summary>
    /// 控制角色释放技能
    /// </summary>
    void Skill()
    {
        if (InputController.Instance.KeySkill0 == 1)
        {
            // Calls the skill of the manager's current player. Held characters returned earlier,
            // so only the active one reaches this call.
            CharacterManager.Instance.currentPlayer.UseSkill();
        }
    }

    /// <summary>
    /// 进入一个空状态
    /// </summary>
    public void SetNullState(bool isNull)
    {
        ChangeAnimatorState("null", isNull);
    }
    #region 各中冻结解冻等

    /// <summary>
    /// 设置冻冰效果开，水平方向可控真
    /// </summary>
    public void ControlFrostON()
    {
        //解除位置冻结，只锁住旋转
        mRigidbody.constraints = ~RigidbodyConstraints2D.FreezePosition;
        isCrtl = true;
    }

    /// <summary>
    /// 设置冻冰效果关，水平方向控制否 
    /// </summary>
    public void ControllFrostOFF()
    {
        isCrtl = false;
        // With isCrtl false, LateUpdate keeps zeroing x speed on top of the frozen position.
        mRigidbody.constraints = RigidbodyConstraints2D.FreezePosition |RigidbodyConstraints2D.FreezeRotation;
    }

    /// <summary>
    /// 可控制角色
    /// </summary>
    public void ControllON()
    {
        isCrtl = true;
    }

    /// <summary>
    /// 不可控制角色
    /// </summary>
    public void ControllOFF()
    {
        isCrtl = false;
    }

    /// <summary>
    /// 持角色ON
    /// </summary>
    public void HoldON()
    {

        // Same freeze as frost, but isHold also stops input and velocity easing.
        mRigidbody.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        isHold = true;
    }

    /// <summary>
    /// 解持角色OFF
    /// </summary>
    public void HoldOff()
    {

        mRigidbody.constraints = ~RigidbodyConstraints2D.FreezePosition;//解除位置冻结，只锁住旋转
        isHold = false;
    }

    #endregion
}
