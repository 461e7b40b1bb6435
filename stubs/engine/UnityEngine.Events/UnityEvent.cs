// Stand-in for UnityEngine.Events (engine not available here): a parameterless callback list.
using System.Collections.Generic;

namespace UnityEngine.Events {

    /// <summary>A parameterless callback.</summary>
    public delegate void UnityAction();

    /// <summary>A list of callbacks called in order by Invoke.</summary>
    public class UnityEvent {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) {
            m_listeners.Add(call);
        }

        public void Invoke() {
            foreach (UnityAction call in m_listeners.ToArray()) {
                call();
            }
        }
    }
}
