/*
 * Lets HCharacterController drive a DragonBones armature through the HSkeletonAnimation interface.
 * Flips and time scale pass straight through to the armature and component. Each animation call
 * wraps the DragonBones AnimationState it gets back in a new DragonBonesAnimationState.
 */
using UnityEngine;

using DragonBones;

public class HDragonBonesController : HSkeletonAnimation {

    public UnityArmatureComponent dbAmination;

    public override bool FlipX {
        get {
            return dbAmination.armature.flipX;
        }

        set {
            dbAmination.armature.flipX = value;
        }
    }

    public override bool FlipY {
        get {
            return dbAmination.armature.flipY;
        }

        set {
            dbAmination.armature.flipY = value;
        }
    }

    public override float TimeScale {
        get {
            return dbAmination.timeScale;
        }

        set {
            dbAmination.timeScale = value;
        }
    }

    public override IAnimationState GetState(string name)
    {
        return new DragonBonesAnimationState(dbAmination.animation.GetState(name));
    }

    public override IAnimationState GotoAndPlayByFrame(string name, int loop, uint frame = 0)
    {
        // DragonBones takes the frame before the loop count, so the arguments are reordered here.
        return new DragonBonesAnimationState(dbAmination.animation.GotoAndPlayByFrame(name,frame,loop));
    }

    public override IAnimationState GotoAndStopByFrame(string name, uint frame = 0)
    {
        return new DragonBonesAnimationState(dbAmination.animation.GotoAndStopByFrame(name,frame));
    }
}

/// <summary>
/// Thin wrapper that forwards the name, Play and Stop to the wrapped DragonBones state.
/// </summary>
public class DragonBonesAnimationState : IAnimationState {


    private DragonBones.AnimationState animationState;

    public string AnimationName {
        get {
            return animationState.name;
        }
    }


    public DragonBonesAnimationState(DragonBones.AnimationState animationState)
    {
        this.animationState = animationState;
    }

    public void Play()
    {
        animationState.Play();
    }

    public void Stop()
    {
        animationState.Stop();
    }
}
