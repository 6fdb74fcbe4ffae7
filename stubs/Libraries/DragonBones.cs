// Stand-in for the DragonBones runtime: an armature keeps its flip and the animation state the code plays;
// no armature data.
using UnityEngine;

namespace DragonBones
{
    public class AnimationState
    {
        public string name;
        public uint frame;
        public int playTimes;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animation
    {
        public float timeScale = 1;
        public AnimationState lastAnimationState;
        public AnimationState GetState(string name)
        {
            // Nothing advances here, so isPlaying stays true until Stop; in DragonBones a state
            // whose playTimes is above zero stops playing once its plays are done.
            return lastAnimationState != null && lastAnimationState.name == name ? lastAnimationState : null;
        }
        public AnimationState GotoAndPlayByFrame(string name, uint frame = 0, int playTimes = -1)
        {
            lastAnimationState = new AnimationState { name = name, frame = frame, playTimes = playTimes, isPlaying = true };
            return lastAnimationState;
        }
        public AnimationState GotoAndStopByFrame(string name, uint frame = 0)
        {
            lastAnimationState = new AnimationState { name = name, frame = frame, playTimes = 1, isPlaying = false };
            return lastAnimationState;
        }
        public AnimationState Play(string name, int playTimes = -1) { return GotoAndPlayByFrame(name, 0, playTimes); }
        public void Stop(string name = null) { if (lastAnimationState != null) lastAnimationState.isPlaying = false; }
    }

    public class Armature
    {
        public bool flipX, flipY;
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public string animationName = "";
        public readonly Armature armature = new Armature();
        public readonly Animation animation = new Animation();
        public float timeScale { get { return animation.timeScale; } set { animation.timeScale = value; } }
    }
}
