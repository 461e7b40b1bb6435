// Stand-in for Spine.AnimationState (Spine runtime not available here): tracks of blank animations with Start/Complete/End callbacks.
using System;
using System.Collections.Generic;

namespace Spine {
    /// <summary>
    /// Plays one entry per track and queues the entries added with AddAnimation. Every animation is
    /// a blank placeholder of <see cref="Animation.PlaceholderDuration"/> seconds. Start fires when an
    /// entry begins, Complete each time it reaches the end of its animation (looping entries loop),
    /// End when it is replaced or a queued entry takes over.
    /// The timeline events ("hit", "unload_start", "unload_stop") come from skeleton data, which
    /// there is none of: they are never fired. Only AnimationController listens to them, to play the
    /// chop sound and to set Player.isKneeling, which nothing reads.
    /// </summary>
    public class AnimationState {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;
#pragma warning disable CS0067 // never raised: no skeleton data, so no timeline events (see above)
        public event TrackEntryEventDelegate Event;
#pragma warning restore CS0067

        private readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
        private readonly List<List<TrackEntry>> m_Queues = new List<List<TrackEntry>>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
            EnsureTrack(trackIndex);
            TrackEntry entry = new TrackEntry(new Animation(animationName), loop, 0f);
            TrackEntry previous = m_Tracks[trackIndex];
            m_Queues[trackIndex].Clear();
            m_Tracks[trackIndex] = entry;
            if (previous != null && End != null) {
                End(previous);
            }
            if (Start != null) {
                Start(entry);
            }
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
            EnsureTrack(trackIndex);
            if (m_Tracks[trackIndex] == null) {
                return SetAnimation(trackIndex, animationName, loop);
            }
            TrackEntry entry = new TrackEntry(new Animation(animationName), loop, delay);
            m_Queues[trackIndex].Add(entry);
            return entry;
        }

        /// <summary>
        /// Advances the current entry of each track by delta seconds.
        /// </summary>
        public void Update(float delta) {
            for (int i = 0; i < m_Tracks.Count; i++) {
                TrackEntry entry = m_Tracks[i];
                if (entry == null) {
                    continue;
                }

                float from = Math.Min(entry.AnimationLast, entry.trackTime);
                entry.trackTime += delta;
                entry.AnimationLast = entry.trackTime;

                if (ReachedEnd(from, entry.trackTime, entry.Loop) && Complete != null) {
                    Complete(entry);
                }
                // A handler may have set another animation on this track.
                if (m_Tracks[i] != entry || m_Queues[i].Count == 0) {
                    continue;
                }

                TrackEntry next = m_Queues[i][0];
                float takeOverTime = next.Delay > 0f ? next.Delay : Animation.PlaceholderDuration;
                if (entry.trackTime >= takeOverTime) {
                    m_Queues[i].RemoveAt(0);
                    m_Tracks[i] = next;
                    if (End != null) {
                        End(entry);
                    }
                    if (Start != null) {
                        Start(next);
                    }
                }
            }
        }

        /// <summary>
        /// Poses the skeleton; with no skeleton data there is nothing to pose.
        /// </summary>
        public bool Apply(Skeleton skeleton) {
            return true;
        }

        private static bool ReachedEnd(float from, float to, bool loop) {
            float duration = Animation.PlaceholderDuration;
            if (to <= from) {
                return false;
            }
            if (loop) {
                return Math.Floor(to / duration) > Math.Floor(from / duration);
            }
            return from < duration && to >= duration;
        }

        private void EnsureTrack(int trackIndex) {
            while (m_Tracks.Count <= trackIndex) {
                m_Tracks.Add(null);
                m_Queues.Add(new List<TrackEntry>());
            }
        }
    }
}
