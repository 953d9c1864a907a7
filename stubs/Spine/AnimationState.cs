// Stand-in for the Spine runtime's Spine.AnimationState, TrackEntry, Animation, Skeleton and Bone (not Spine's code): no animation data exists, so a one-shot animation lasts one frame and a looping one completes a loop each second.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class TrackEntry
    {
        internal bool loop;
        internal float delay;
        internal float trackTime;
        internal int setFrame;
        internal int loopsDone;
        internal bool empty;
        internal TrackEntry next;

        public Animation Animation { get; internal set; }

        public event AnimationState.TrackEntryDelegate Complete;

        internal void OnComplete()
        {
            Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;

        /// <summary>
        /// Any name is accepted here, whereas Spine throws an ArgumentException when the skeleton
        /// data has no animation of that name.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(animationName, loop);
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues an animation after the last one on the track; a delay above 0 counts from that one's start, otherwise it starts once that one completes.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
            if (last == null)
                return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null)
                last = last.next;
            TrackEntry entry = NewEntry(animationName, loop);
            // A delay of 0 or less always waits for the previous entry to complete here, whereas
            // in Spine a negative delay starts the entry that many seconds before the previous one
            // ends.
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        /// <summary>
        /// The mixDuration is ignored here and the track is cleared once the empty entry completes,
        /// whereas Spine mixes the current animation out over that many seconds.
        /// </summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, "<empty>", false);
            entry.empty = true;
            return entry;
        }

        private static TrackEntry NewEntry(string animationName, bool loop)
        {
            return new TrackEntry
            {
                Animation = new Animation(animationName),
                loop = loop,
                setFrame = Time.frameCount
            };
        }

        /// <summary>Advances every track; Complete events go out afterwards, the entry's own first.</summary>
        internal void Update(float delta)
        {
            if (delta <= 0f)
                return;
            var completed = new List<TrackEntry>();
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null || entry.setFrame >= Time.frameCount)
                    continue;
                entry.trackTime += delta;
                int loopsNow = entry.loop ? (int)entry.trackTime : 1;
                bool completedNow = loopsNow > entry.loopsDone;
                if (completedNow)
                {
                    entry.loopsDone = loopsNow;
                    completed.Add(entry);
                }
                TrackEntry next = entry.next;
                bool startNext = next != null && (next.delay > 0f ? entry.trackTime >= next.delay
                    : entry.loop ? completedNow : entry.loopsDone > 0);
                if (startNext)
                {
                    next.setFrame = Time.frameCount;
                    tracks[i] = next;
                }
                else if (entry.empty && completedNow)
                {
                    tracks[i] = null;
                }
            }
            foreach (TrackEntry entry in completed)
            {
                entry.OnComplete();
                Complete?.Invoke(entry);
            }
        }
    }

    public class Bone
    {
        public Bone(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public class Skeleton
    {
        private readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

        /// <summary>No skeleton data exists, so a bone is made the first time its name is asked for.</summary>
        public Bone FindBone(string boneName)
        {
            if (boneName == null)
                return null;
            if (!bones.TryGetValue(boneName, out Bone bone))
                bones[boneName] = bone = new Bone(boneName);
            return bone;
        }
    }
}
