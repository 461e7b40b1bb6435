// Stand-in for UnityEngine.AudioSource and AudioClip (engine not available here): no sound, but play state and time follow the frames.
namespace UnityEngine {

    /// <summary>A placeholder clip with a name and a length in seconds.</summary>
    public sealed class AudioClip : Object {
        public AudioClip(string name, float length) {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>Plays a clip: isPlaying stays true while the clip runs (always when looping), unless paused or stopped.</summary>
    public sealed class AudioSource : Behaviour {
        private bool m_playing;
        private bool m_paused;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        /// <summary>Playback position in seconds.</summary>
        public float time { get; set; }

        public bool isPlaying {
            get { return m_playing && !m_paused; }
        }

        public void Play() {
            m_playing = clip != null;
            m_paused = false;
            time = 0f;
        }

        public void Stop() {
            m_playing = false;
            m_paused = false;
            time = 0f;
        }

        public void Pause() {
            m_paused = m_playing;
        }

        public void UnPause() {
            m_paused = false;
        }

        internal override void EngineStep(float deltaTime) {
            if (!isPlaying || clip == null) {
                return;
            }
            time += deltaTime;
            if (time >= clip.length) {
                if (loop && clip.length > 0f) {
                    time %= clip.length;
                } else {
                    Stop();
                }
            }
        }
    }
}
