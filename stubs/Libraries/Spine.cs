// Stand-in for the Spine runtime (Spine, Spine.Unity): keeps the animation, skin and flip that the code sets;
// no skeleton data. A skeleton finds any skin by name; a skin lists the skins added to it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class Skin
    {
        public readonly string Name;
        public readonly List<string> Parts = new List<string>();
        public Skin(string name) { Name = name; }
        public void AddSkin(Skin other) { if (other != null) { Parts.Add(other.Name); Parts.AddRange(other.Parts); } }
        public override string ToString() { return Name; }
    }

    public class SkeletonData
    {
        /// <summary>
        /// Any name gives a new skin here, while Spine's FindSkin gives null for a name the
        /// skeleton data does not have.
        /// </summary>
        public Skin FindSkin(string name) { return new Skin(name); }
    }

    public class Skeleton
    {
        public float ScaleX = 1, ScaleY = 1;
        public SkeletonData Data { get; } = new SkeletonData();
        public Skin Skin { get; private set; }
        public void SetSkin(Skin skin) { Skin = skin; }
        public void SetSkin(string name) { Skin = new Skin(name); }
        /// <summary>
        /// Both setup-pose methods do nothing here, since there are no bones or slots to reset.
        /// </summary>
        public void SetSlotsToSetupPose() { }
        public void SetToSetupPose() { }
    }

    public class TrackEntry
    {
        internal string name;
        public bool Loop;
        public float TrackTime, TrackEnd = float.MaxValue, TimeScale = 1, Delay;
        public int TrackIndex;
        public override string ToString() { return name; }
    }

    public class AnimationState
    {
        public readonly List<TrackEntry> Tracks = new List<TrackEntry>();
        /// <summary>Queued animations (track, name) that follow the current one.</summary>
        public readonly List<TrackEntry> Queue = new List<TrackEntry>();
        /// <summary>
        /// Any animation name is accepted here, while Spine throws when the skeleton data has no
        /// animation of that name.
        /// </summary>
        public TrackEntry SetAnimation(int track, string name, bool loop)
        {
            Tracks.RemoveAll(t => t.TrackIndex == track);
            Queue.RemoveAll(t => t.TrackIndex == track);
            var e = new TrackEntry { name = name, Loop = loop, TrackIndex = track };
            Tracks.Add(e);
            return e;
        }
        public TrackEntry AddAnimation(int track, string name, bool loop, float delay)
        {
            var e = new TrackEntry { name = name, Loop = loop, TrackIndex = track, Delay = delay };
            if (!Tracks.Exists(t => t.TrackIndex == track)) Tracks.Add(e); else Queue.Add(e);
            return e;
        }
        public TrackEntry GetCurrent(int track) { return Tracks.Find(t => t.TrackIndex == track); }
        public void ClearTracks() { Tracks.Clear(); Queue.Clear(); }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1;
        public string AnimationName = "";
        public bool loop;
        public readonly Skeleton skeleton = new Skeleton();
        public readonly Spine.AnimationState state = new Spine.AnimationState();
        public Skeleton Skeleton { get { return skeleton; } }
        public Spine.AnimationState AnimationState { get { return state; } }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1;
        public readonly Skeleton Skeleton = new Skeleton();
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }
}
