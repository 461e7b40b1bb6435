/*
 * Fires story events from StorySettings.StoryEventList as the game clock passes each event's time,
 * one at a time in list order. Start picks the first event still in the future, and disables the
 * object if there is none or survival mode is on. Update fires that event, and IncrementGameEvent
 * moves on to the next list entry.
 */
using UnityEngine;

public class StoryEventManager : MonoBehaviour {
    StoryEvent m_NextGameEvent;

    public StoryEvent NextGameEvent {
        get { return m_NextGameEvent; }
        set { m_NextGameEvent = value; }
    }

    void Start() {
        // Because the scan runs backwards, the last assignment is the lowest-index event with a
        // later time. Example: times 100, 300 and 500 at GameTime 200 leave 300.
        for (int i = StorySettings.StoryEventList.Count - 1; i >= 0; i--) {
            if (StorySettings.StoryEventList[i].Time > GameManager.GameTime) {
                NextGameEvent = StorySettings.StoryEventList[i];
            }
        }

        if (NextGameEvent == null || SaveManager.Instance.SaveData.gameData.survivalMode) {
            //no events left
            gameObject.SetActive(false);
        }
    }

    void Update() {
        // Fires at most one event per frame; a further overdue event waits for a later frame.
        if (GameManager.GameTime > NextGameEvent.Time) {
            Debug.Log("time for event " + NextGameEvent.EventType.ToString() + " time " + NextGameEvent.Time + ", game time " + GameManager.GameTime);
            FireEvent(NextGameEvent.EventType);
        }
    }

    /// <summary>
    /// These editor context-menu triggers raise events directly, without advancing NextGameEvent.
    /// </summary>
    [ContextMenu("Spawn Mark")]
    public void SpawnMark() {
        ApplicationEvents.OnStoryEvent(StoryEvent.Type.MarkEnter);
    }

    [ContextMenu("Spawn Richard")]
    public void SpawnRichard() {
        ApplicationEvents.OnStoryEvent(StoryEvent.Type.RichardEnter);
    }

    [ContextMenu("Spawn Anna")]
    public void SpawnAnna() {
        ApplicationEvents.OnStoryEvent(StoryEvent.Type.AnnaEnter);
    }

    [ContextMenu("Spawn Desmond")]
    public void SpawnDesmond() {
        ApplicationEvents.OnStoryEvent(StoryEvent.Type.DesmondEnter);
    }

    [ContextMenu("Monolith Rise 1")]
    public void RiseMonolith1() {
        ApplicationEvents.OnStoryEvent(StoryEvent.Type.MonolithRise1);
    }

    void FireEvent(StoryEvent.Type type) {
        if (!SaveManager.Instance.SaveData.gameData.survivalMode) {
            ApplicationEvents.OnStoryEvent(type);
            IncrementGameEvent();
        }
    }

    void IncrementGameEvent() {
        // Advances by list position, not by time, so later entries fire in list order.
        int currentIndex = StorySettings.StoryEventList.IndexOf(NextGameEvent);
        currentIndex++;
        if (currentIndex >= StorySettings.StoryEventList.Count) {
            Debug.Log("all events fired");
            gameObject.SetActive(false);
        } else {
            NextGameEvent = StorySettings.StoryEventList[currentIndex];
        }
    }
}
