// Stand-in for Spine.TrackEntry (Spine runtime not available here): one animation playing on a track.
namespace Spine {
    /// <summary>
    /// One animation set or queued on a track of an AnimationState.
    /// </summary>
    public class TrackEntry {
        private readonly Animation m_Animation;
        private readonly bool m_Loop;
        private readonly float m_Delay;

        /// <summary>
        /// Seconds played since the entry began. A public field because src reads and writes it
        /// directly (the real runtime keeps it internal to its own assembly).
        /// </summary>
        public float trackTime;

        public TrackEntry(Animation animation, bool loop, float delay) {
            m_Animation = animation;
            m_Loop = loop;
            m_Delay = delay;
        }

        public Animation Animation {
            get { return m_Animation; }
        }

        public bool Loop {
            get { return m_Loop; }
        }

        /// <summary>
        /// For a queued entry: the time on the previous entry at which this one takes over; 0 or
        /// less means when the previous entry's animation ends.
        /// </summary>
        internal float Delay {
            get { return m_Delay; }
        }

        /// <summary>
        /// The track time up to which the end of the animation has been checked; moving it together
        /// with trackTime skips the Complete callbacks of the skipped span.
        /// </summary>
        public float AnimationLast { get; set; }
    }
}
