using System.Collections.Generic;

/// <summary>
/// The story timeline, in time order (StoryEventManager walks it front to back). Times are game
/// minutes: day * 1440 + hour * 60. The story runs over about TimeSettings.GamelengthDays days:
/// newcomers join (Mark, Anna, Desmond, and Richard after his radio calls), the AI speaks up, and
/// the monolith rises in four steps (steps 3 and 4 also mark the dialog key times). Jacob, John,
/// Juliett and Kate are the crew from the start, so their enter events are not on the list.
/// </summary>
public static class StorySettings {

    public static readonly List<StoryEvent> StoryEventList = new List<StoryEvent> {
        new StoryEvent(StoryEvent.Type.MarkEnter, At(1, 10)),
        new StoryEvent(StoryEvent.Type.AiTalk1, At(3, 22)),
        new StoryEvent(StoryEvent.Type.RichardTalk1, At(4, 12)),
        new StoryEvent(StoryEvent.Type.MonolithRise1, At(5, 3)),
        new StoryEvent(StoryEvent.Type.RichardTalk2, At(6, 14)),
        new StoryEvent(StoryEvent.Type.AnnaEnter, At(7, 10)),
        new StoryEvent(StoryEvent.Type.AiTalk2, At(8, 23)),
        new StoryEvent(StoryEvent.Type.RichardTalk3, At(9, 12)),
        new StoryEvent(StoryEvent.Type.MonolithRise2, At(10, 3)),
        new StoryEvent(StoryEvent.Type.RichardTalk4, At(11, 15)),
        new StoryEvent(StoryEvent.Type.DesmondEnter, At(12, 10)),
        new StoryEvent(StoryEvent.Type.AiTalk3, At(13, 22)),
        new StoryEvent(StoryEvent.Type.RichardTalk5, At(14, 12)),
        new StoryEvent(StoryEvent.Type.MonolithRise3, At(15, 3)),
        new StoryEvent(StoryEvent.Type.RichardTalk6, At(16, 14)),
        new StoryEvent(StoryEvent.Type.AiTalk4, At(17, 23)),
        new StoryEvent(StoryEvent.Type.RichardTalk7, At(18, 12)),
        new StoryEvent(StoryEvent.Type.RichardTalk8, At(19, 16)),
        new StoryEvent(StoryEvent.Type.RichardTalk9, At(20, 12)),
        new StoryEvent(StoryEvent.Type.RichardEnter, At(21, 10)),
        new StoryEvent(StoryEvent.Type.MonolithRise4, At(22, 3)),
        new StoryEvent(StoryEvent.Type.AiTalk5, At(23, 22)),
        new StoryEvent(StoryEvent.Type.AiTalk6, At(25, 22)),
        new StoryEvent(StoryEvent.Type.MonolithScannerLight, At(26, 3))
    };

    static float At(int day, int hour) {
        return day * 1440f + hour * 60f;
    }
}
