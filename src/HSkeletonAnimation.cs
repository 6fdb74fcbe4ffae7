using UnityEngine;

/// <summary>
/// Common view of an animation state across the Spine and DragonBones runtimes.
/// </summary>
public interface IAnimationState
{
    /* 动画的名称 */
    string AnimationName { get; }
    void Play();
    /* 停止动画 */
    void Stop();
}

/// <summary>
/// Base for runtime adapters; HCharacterController calls it without knowing which runtime is behind
/// it.
/// </summary>
public abstract class HSkeletonAnimation : MonoBehaviour, ISkeletonAnimation{

    /// <summary>
    /// In both adapters, true is the look used when facing right.
    /// </summary>
    public abstract bool FlipX { get; set; }
    public abstract bool FlipY { get; set; }
    public abstract float TimeScale { get; set; }

    /// <summary>
    /// 获取动画层
    /// </summary>
    /// <param name="name">动画名称</param>
    public abstract IAnimationState GetState(string name);
    /// <summary>
    /// 跳帧播放动画
    /// </summary>
    /// <param name="name">动画名称</param>
    /// <param name="loop">循环次数</param>
    /// <param name="frame">跳转帧 默认为0</param>
    public abstract IAnimationState GotoAndPlayByFrame(string name, int loop, uint frame = 0);
    /// <summary>
    /// 动画跳转静止
    /// </summary>
    /// <param name="name">动画名称</param>
    /// <param name="frame">停止帧 默认为0</param>
    public abstract IAnimationState GotoAndStopByFrame(string name, uint frame = 0);
}
