// Stand-in for Spine.Animation (Spine runtime not available here): a named blank clip of one fixed length.
namespace Spine {
    /// <summary>
    /// A blank placeholder animation: there is no skeleton data, so every clip has only a name and
    /// the same fixed duration.
    /// </summary>
    public class Animation {
        /// <summary>Length in seconds of every placeholder animation.</summary>
        public const float PlaceholderDuration = 1f;

        private readonly string m_Name;

        public Animation(string name) {
            m_Name = name;
        }

        public string Name {
            get { return m_Name; }
        }
    }
}
