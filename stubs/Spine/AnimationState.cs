// Stands in for Spine's runtime AnimationState and TrackEntry (spine-csharp): plays named
// animations on numbered tracks, keeps what each track plays, and raises Start when an animation is
// set, Complete each time it reaches its end (every loop), End when it is replaced, as time passes.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        /// <summary>
        /// What plays on the track now, or null.
        /// </summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>
        /// Plays the animation at once, ending what the track played and dropping what was queued.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var current = GetCurrent(trackIndex);
            if (current != null)
            {
                current.next = null;
                if (End != null) End(current);
            }
            var entry = new TrackEntry(data.FindAnimation(animationName), loop);
            setCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last one on the track. A delay of 0 or less counts from
        /// the end of that one (its current loop when it loops); a positive delay from its start.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.next != null)
            {
                last = last.next;
            }
            var entry = new TrackEntry(data.FindAnimation(animationName), loop);
            entry.delay = delay <= 0 ? last.endTime() + delay : delay;
            last.next = entry;
            return entry;
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                float before = entry.trackTime;
                entry.trackTime += delta;
                int completions = entry.completions(before, entry.trackTime);
                for (int c = 0; c < completions; c++)
                {
                    if (Complete != null) Complete(entry);
                }
                var next = entry.next;
                if (next != null && tracks[i] == entry && entry.trackTime >= next.delay)
                {
                    next.trackTime = entry.trackTime - next.delay;
                    entry.next = null;
                    if (End != null) End(entry);
                    setCurrent(i, next);
                }
            }
        }

        void setCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            if (Start != null) Start(entry);
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; }
        public bool Loop { get; }

        internal float trackTime;
        internal float delay;
        internal TrackEntry next;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }

        // Track time at which this entry reaches its end: the end of the current loop when looping.
        internal float endTime()
        {
            float duration = Animation.duration;
            if (Loop && duration > 0)
            {
                return duration * ((int)(trackTime / duration) + 1);
            }
            return Math.Max(duration, trackTime);
        }

        // How many times the end is reached while the track time goes from before to after.
        internal int completions(float before, float after)
        {
            float duration = Animation.duration;
            if (after <= before)
            {
                return 0;
            }
            if (duration <= 0)
            {
                return Loop || before <= 0 ? 1 : 0;
            }
            if (Loop)
            {
                return (int)(after / duration) - (int)(before / duration);
            }
            return before < duration && after >= duration ? 1 : 0;
        }
    }
}
