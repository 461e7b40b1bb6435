// Stand-in for Spine.Event and Spine.EventData (Spine runtime not available here): a named timeline event.
namespace Spine {
    /// <summary>
    /// The data of a timeline event: its name.
    /// </summary>
    public class EventData {
        private readonly string m_Name;

        public EventData(string name) {
            m_Name = name;
        }

        public string Name {
            get { return m_Name; }
        }
    }

    /// <summary>
    /// A timeline event fired by an animation.
    /// </summary>
    public class Event {
        private readonly EventData m_Data;

        public Event(EventData data) {
            m_Data = data;
        }

        public EventData Data {
            get { return m_Data; }
        }
    }
}
