// Stand-in for the Spine runtime's UI skeleton (Spine.Unity.SkeletonGraphic): its animation state
// keeps, per track, the animation set and the ones queued after it, each with its own speed. There
// is no skeleton data, so nothing plays or ends by itself.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public float timeScale = 1f;
        internal readonly string animation;
        internal readonly bool loop;
        internal TrackEntry(string animation, bool loop) { this.animation = animation; this.loop = loop; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(animationName, loop);
            tracks[trackIndex] = new List<TrackEntry> { entry };
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(animationName, loop);
            if (!tracks.TryGetValue(trackIndex, out var queue)) tracks[trackIndex] = queue = new List<TrackEntry>();
            queue.Add(entry);
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public float timeScale = 1f;
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
