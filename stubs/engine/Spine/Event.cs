// Stand-in for Spine.Event and Spine.EventData (Spine runtime not available here): a named timeline event.
namespace Spine {
    /// <summary>
    /// The data of a timeline event: its name.
    /// </summary>
    public class EventData {
        public string Name { get; }
    }

    /// <summary>
    /// A timeline event fired by an animation.
    /// </summary>
    public class Event {
        public EventData Data { get; }
    }
}
