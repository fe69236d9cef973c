// Stand-in for the Spine runtime (namespace Spine): skeleton data with named skins and named
// animations with a length, a skeleton wearing a skin, and an animation state playing tracks.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public readonly List<Skin> Skins = new List<Skin>();
        readonly Dictionary<string, float> animations = new Dictionary<string, float>();

        public void AddAnimation(string name, float duration)
        {
            animations[name] = duration;
        }

        /// <summary>
        /// Length in seconds of the named animation; one second for an animation the data lacks.
        /// </summary>
        internal float Duration(string name)
        {
            return animations.TryGetValue(name, out float duration) ? duration : 1;
        }
    }

    public class Skin
    {
        public readonly string Name;
        /// <summary>
        /// Names of the skins merged into this one by AddSkin, in the order they were added.
        /// </summary>
        public readonly List<string> Parts = new List<string>();

        public Skin(string name)
        {
            Name = name;
        }

        public void AddSkin(Skin skin)
        {
            if (skin.Parts.Count == 0) Parts.Add(skin.Name);
            else Parts.AddRange(skin.Parts);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Skeleton
    {
        public readonly SkeletonData Data;
        public Skin Skin { get; private set; }

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public void SetSkin(Skin skin)
        {
            Skin = skin;
        }

        /// <summary>
        /// The stand-in has no slots: the skin set shows at once, so there is nothing to reset.
        /// </summary>
        public void SetSlotsToSetupPose()
        {
        }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        public readonly string Animation;
        public readonly bool Loop;
        public float MixDuration;
        public float MixTime;
        public event TrackEntryDelegate Complete;
        internal readonly float duration;
        internal readonly float delay;
        internal float time;
        internal float completeAt;
        internal TrackEntry next;

        internal TrackEntry(string animation, bool loop, float duration, float delay)
        {
            Animation = animation;
            Loop = loop;
            this.duration = duration;
            this.delay = delay;
            completeAt = duration;
        }

        internal void OnComplete()
        {
            Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        readonly SkeletonData data;
        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        /// <summary>
        /// The entries playing now, one for each track that is not empty.
        /// </summary>
        public List<TrackEntry> Tracks => new List<TrackEntry>(tracks.Values);

        /// <summary>
        /// Plays the animation on the track now, dropping what played or was queued there.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop, data.Duration(animationName), 0);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues the animation to start delay seconds after the last entry on the track first
        /// completes; on an empty track it starts now.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(animationName, loop, data.Duration(animationName), delay);
            if (!tracks.TryGetValue(trackIndex, out TrackEntry last))
            {
                tracks[trackIndex] = entry;
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        /// <summary>
        /// Advances every track by delta seconds. An entry completes at the end of its animation
        /// and, when it loops, at the end of each loop; then the entry queued after it starts. A
        /// one-shot with nothing queued stays on its track, finished.
        /// </summary>
        public void Update(float delta)
        {
            foreach (int trackIndex in new List<int>(tracks.Keys))
            {
                if (!tracks.TryGetValue(trackIndex, out TrackEntry entry)) continue;
                entry.time += delta;
                if (entry.time < entry.completeAt) continue;
                entry.completeAt = entry.Loop ? entry.completeAt + entry.duration : float.PositiveInfinity;
                entry.OnComplete();
                if (entry.next != null && tracks.TryGetValue(trackIndex, out TrackEntry current) && current == entry)
                {
                    tracks[trackIndex] = entry.next;
                    entry.next.time = -entry.next.delay;
                }
            }
        }

        /// <summary>
        /// Names of the animations playing, one for each track that is not empty.
        /// </summary>
        public override string ToString()
        {
            List<string> names = new List<string>();
            foreach (TrackEntry entry in tracks.Values) names.Add(entry.Animation);
            return string.Join(", ", names);
        }
    }
}
