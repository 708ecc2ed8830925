// Stand-in for the Spine runtime (Spine): animation tracks and their Complete events. There is no skeleton data
// here, so every animation, whatever its name, lasts Animation.Duration = 1 second.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
        public float Duration => 1;
    }

    public class TrackEntry
    {
        public TrackEntry(Animation animation, bool loop) { Animation = animation; Loop = loop; }
        public Animation Animation { get; }
        public bool Loop { get; }
        public float TrackTime { get; private set; }
        public event AnimationState.TrackEntryDelegate Complete;

        // Complete fires when a one-shot entry reaches its end, and at the end of each loop of a looping one.
        internal void Update(float delta)
        {
            float last = TrackTime, d = Animation.Duration;
            TrackTime += delta;
            if (Loop ? (int)(TrackTime / d) > (int)(last / d) : last < d && TrackTime >= d) Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry(new Animation(animationName), loop);
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++) tracks[i]?.Update(delta);
        }
    }
}
