/*
 * Lets HCharacterController drive a Spine skeleton through the HSkeletonAnimation interface. Every
 * play or stop call replaces track 0, and frame numbers are turned into seconds at 30 per second.
 * Flips are stored as skeleton scale signs.
 */
using UnityEngine;

using Spine;
using Spine.Unity;

public class HSpineController : HSkeletonAnimation{

    public SkeletonAnimation skeletonAnimation;

    public override bool FlipX {
        get {
            // Reports true only when ScaleX is exactly 1, matching the setter's 1 or -1.
            return skeletonAnimation.skeleton.ScaleX == 1 ? true : false;
        }

        set {
            skeletonAnimation.skeleton.ScaleX = value ? 1 : -1;
        }
    }

    public override bool FlipY {
        get {
            return skeletonAnimation.skeleton.ScaleY == 1 ? true : false;
        }

        set {
            skeletonAnimation.skeleton.ScaleY = value ? 1 : -1;
        }
    }

    public override float TimeScale {
        get {
            return skeletonAnimation.timeScale;
        }

        set {
            skeletonAnimation.timeScale = value;
        }
    }

    public override IAnimationState GetState(string name)
    {
        // Searches the active tracks for one whose ToString equals the name.
        return new SpineAnimationState(skeletonAnimation.state.Tracks.Find((v)=> { return v.ToString() == name; }));
    }

    public override IAnimationState GotoAndPlayByFrame(string name, int loop, uint frame = 0)
    {
        // loop 0 means loop forever; any other count plays once. Example: frame 15 starts at 0.5
        // s.
        TrackEntry entry = skeletonAnimation.state.SetAnimation(0, name, loop == 0);
        entry.TrackTime = frame / 30f;
        return new SpineAnimationState(entry);
    }

    public override IAnimationState GotoAndStopByFrame(string name, uint frame = 0)
    {
        TrackEntry entry = skeletonAnimation.state.SetAnimation(0, name, false);
        // Jumps to the given frame (taken as 30 fps) and holds it there.
        entry.TrackTime = frame / 30f;
        entry.TimeScale = 0;
        return new SpineAnimationState(entry);
    }

}

/// <summary>
/// Wraps a Spine TrackEntry. Play restarts it from time 0 at normal speed, which undoes the zero
/// TimeScale set by GotoAndStopByFrame.
/// </summary>
public class SpineAnimationState : IAnimationState {


    private TrackEntry animationState;

    public string AnimationName {
        get {
            return animationState.ToString();
        }
    }

    public SpineAnimationState(TrackEntry animationState)
    {
        this.animationState = animationState;
    }

    public void Play()
    {
        animationState.TimeScale = 1;
        animationState.TrackTime = 0;
    }

    public void Stop()
    {

    }
}
