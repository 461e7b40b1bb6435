using System;

/// <summary>
/// One entry of the story timeline: what happens and at which game minute.
/// </summary>
[Serializable]
public class StoryEvent {

    public enum Type {
        MarkEnter,
        RichardEnter,
        AnnaEnter,
        DesmondEnter,
        JacobEnter,
        JohnEnter,
        JuliettEnter,
        KateEnter,
        MonolithRise1,
        MonolithRise2,
        MonolithRise3,
        MonolithRise4,
        MonolithScannerLight,
        AiTalk1,
        AiTalk2,
        AiTalk3,
        AiTalk4,
        AiTalk5,
        AiTalk6,
        RichardTalk1,
        RichardTalk2,
        RichardTalk3,
        RichardTalk4,
        RichardTalk5,
        RichardTalk6,
        RichardTalk7,
        RichardTalk8,
        RichardTalk9
    }

    public Type EventType;

    /// <summary>Game minute the event fires after.</summary>
    public float Time;

    public StoryEvent(Type eventType, float time) {
        EventType = eventType;
        Time = time;
    }
}
