/*
 * Exposes translated text as read-only static string properties, grouped into nested static
 * classes whose names match the first segment of each lookup key. Every getter passes one literal
 * key, such as "Menu/yes", to LocalizationManager.GetTranslation with the same fixed argument list
 * (true, 0, true, false, null, null) and returns whatever that call gives back. No fields are
 * declared and nothing is cached, so each read is a fresh lookup and properties can be read in any
 * order. The key literal, not the property name, decides which entry is fetched, so the two have
 * to be kept in step by hand.
 */
namespace I2.Loc
{
    /// <summary>
    /// Declared static, so it can't be instantiated and is reached only through its type name, as
    /// in ScriptLocalization.Menu.ok. Three properties sit directly on this class and every other
    /// one lives in a nested class. The nesting only scopes the C# names; the lookup itself depends
    /// on nothing but the string passed in.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary>
        /// Every key in this class starts with the Cutscenes/ prefix. The class name and the prefix
        /// match only because both are written out by hand, so renaming the class changes how
        /// callers write the property but leaves every key untouched.
        /// </summary>
        public static class Cutscenes
        {
            /// <summary>
            /// The getter body runs on every read, so reading the property twice makes two
            /// GetTranslation calls. A caller that stores the returned string keeps the result of
            /// that one call and won't see later results for the same key unless it reads the
            /// property again.
            /// </summary>
            public static string bestScore { get { return LocalizationManager.GetTranslation("Cutscenes/bestScore", true, 0, true, false, null, null); } }
            /// <summary>
            /// Both this key and the oneDay key below are separate entries with their own literal.
            /// Nothing here links them, so a change to one has no effect on the other.
            /// </summary>
            public static string days { get { return LocalizationManager.GetTranslation("Cutscenes/days", true, 0, true, false, null, null); } }
            /// <summary>
            /// Each numbered member of this series carries its own full key literal. Adding
            /// intro_7, for example, needs both a new property and a new "Cutscenes/intro_7" string
            /// written out in full; the number in the property name is never turned into the key.
            /// </summary>
            public static string intro_1 { get { return LocalizationManager.GetTranslation("Cutscenes/intro_1", true, 0, true, false, null, null); } }
            public static string intro_2 { get { return LocalizationManager.GetTranslation("Cutscenes/intro_2", true, 0, true, false, null, null); } }
            public static string intro_3 { get { return LocalizationManager.GetTranslation("Cutscenes/intro_3", true, 0, true, false, null, null); } }
            public static string intro_4 { get { return LocalizationManager.GetTranslation("Cutscenes/intro_4", true, 0, true, false, null, null); } }
            /// <summary>
            /// The segment after the slash can contain further underscores. The key is the literal
            /// exactly as written, here intro_5_crew_1 under the Cutscenes prefix, and it isn't
            /// split or parsed by this code.
            /// </summary>
            public static string intro_5_crew_1 { get { return LocalizationManager.GetTranslation("Cutscenes/intro_5_crew_1", true, 0, true, false, null, null); } }
            /// <summary>
            /// This key is the second of a pair under the intro_5 stem, and it differs from the
            /// previous key only in its final digit. A typo in either literal would still compile,
            /// because the compiler doesn't check keys.
            /// </summary>
            public static string intro_5_crew_2 { get { return LocalizationManager.GetTranslation("Cutscenes/intro_5_crew_2", true, 0, true, false, null, null); } }
            public static string intro_6 { get { return LocalizationManager.GetTranslation("Cutscenes/intro_6", true, 0, true, false, null, null); } }
            public static string oneDay { get { return LocalizationManager.GetTranslation("Cutscenes/oneDay", true, 0, true, false, null, null); } }
            public static string outro_1 { get { return LocalizationManager.GetTranslation("Cutscenes/outro_1", true, 0, true, false, null, null); } }
            public static string outro_2 { get { return LocalizationManager.GetTranslation("Cutscenes/outro_2", true, 0, true, false, null, null); } }
            public static string outro_3 { get { return LocalizationManager.GetTranslation("Cutscenes/outro_3", true, 0, true, false, null, null); } }
            public static string outro_4 { get { return LocalizationManager.GetTranslation("Cutscenes/outro_4", true, 0, true, false, null, null); } }
            public static string outro_5 { get { return LocalizationManager.GetTranslation("Cutscenes/outro_5", true, 0, true, false, null, null); } }
            /// <summary>
            /// The members are sorted in ordinal string order rather than by story sequence.
            /// bestScore comes first and score comes last because the comparison goes character by
            /// character and 'b' sorts before 's'.
            /// </summary>
            public static string score { get { return LocalizationManager.GetTranslation("Cutscenes/score", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Every key in this class carries the Description/ prefix and follows the same single-call
        /// pattern as the rest. The members are sorted alphabetically by property name, and that
        /// order has no effect on lookups.
        /// </summary>
        public static class Description
        {
            public static string battery { get { return LocalizationManager.GetTranslation("Description/battery", true, 0, true, false, null, null); } }
            public static string capsule { get { return LocalizationManager.GetTranslation("Description/capsule", true, 0, true, false, null, null); } }
            public static string electroContainer { get { return LocalizationManager.GetTranslation("Description/electroContainer", true, 0, true, false, null, null); } }
            public static string fridge { get { return LocalizationManager.GetTranslation("Description/fridge", true, 0, true, false, null, null); } }
            public static string furnace { get { return LocalizationManager.GetTranslation("Description/furnace", true, 0, true, false, null, null); } }
            public static string heater { get { return LocalizationManager.GetTranslation("Description/heater", true, 0, true, false, null, null); } }
            public static string labTerminal { get { return LocalizationManager.GetTranslation("Description/labTerminal", true, 0, true, false, null, null); } }
            /// <summary>
            /// Three keys in this class share the module stem, and each is its own entry. In
            /// ordinal order moduleLeftEngine, modulePower, moduleRightEngine and moduleStart fall
            /// in that sequence because 'L' &lt; 'P' &lt; 'R' &lt; 'S'.
            /// </summary>
            public static string moduleLeftEngine { get { return LocalizationManager.GetTranslation("Description/moduleLeftEngine", true, 0, true, false, null, null); } }
            public static string modulePower { get { return LocalizationManager.GetTranslation("Description/modulePower", true, 0, true, false, null, null); } }
            public static string moduleRightEngine { get { return LocalizationManager.GetTranslation("Description/moduleRightEngine", true, 0, true, false, null, null); } }
            public static string moduleStart { get { return LocalizationManager.GetTranslation("Description/moduleStart", true, 0, true, false, null, null); } }
            public static string powerplant { get { return LocalizationManager.GetTranslation("Description/powerplant", true, 0, true, false, null, null); } }
            public static string radio { get { return LocalizationManager.GetTranslation("Description/radio", true, 0, true, false, null, null); } }
            /// <summary>
            /// These two keys differ only in their last word. Each getter fetches exactly its own
            /// literal, and no shared part of a key is reused or combined.
            /// </summary>
            public static string resourcesElectro { get { return LocalizationManager.GetTranslation("Description/resourcesElectro", true, 0, true, false, null, null); } }
            public static string resourcesWood { get { return LocalizationManager.GetTranslation("Description/resourcesWood", true, 0, true, false, null, null); } }
            public static string saveGame { get { return LocalizationManager.GetTranslation("Description/saveGame", true, 0, true, false, null, null); } }
            public static string weatherStation { get { return LocalizationManager.GetTranslation("Description/weatherStation", true, 0, true, false, null, null); } }
            public static string woodContainer { get { return LocalizationManager.GetTranslation("Description/woodContainer", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Two numbered series share the Events/ prefix: six ai entries numbered 1 to 6 and nine
        /// talk entries numbered 1 to 9, with no gaps. The two enter keys sit between the series
        /// only because of alphabetical ordering.
        /// </summary>
        public static class Events
        {
            /// <summary>
            /// Single-digit numbering keeps this series in numeric order under ordinal sorting,
            /// because ai_1 through ai_6 differ only in their last character. Adding a two-digit
            /// entry such as ai_10 would, if the sort is kept, place it between ai_1 and ai_2.
            /// </summary>
            public static string ai_1 { get { return LocalizationManager.GetTranslation("Events/ai_1", true, 0, true, false, null, null); } }
            public static string ai_2 { get { return LocalizationManager.GetTranslation("Events/ai_2", true, 0, true, false, null, null); } }
            public static string ai_3 { get { return LocalizationManager.GetTranslation("Events/ai_3", true, 0, true, false, null, null); } }
            public static string ai_4 { get { return LocalizationManager.GetTranslation("Events/ai_4", true, 0, true, false, null, null); } }
            public static string ai_5 { get { return LocalizationManager.GetTranslation("Events/ai_5", true, 0, true, false, null, null); } }
            public static string ai_6 { get { return LocalizationManager.GetTranslation("Events/ai_6", true, 0, true, false, null, null); } }
            public static string markEnter { get { return LocalizationManager.GetTranslation("Events/markEnter", true, 0, true, false, null, null); } }
            public static string richardEnter { get { return LocalizationManager.GetTranslation("Events/richardEnter", true, 0, true, false, null, null); } }
            /// <summary>
            /// The talk series runs from _1 to _9 with every key written in full. Because each
            /// property is its own getter, a caller that needs them in sequence has to name each
            /// one; there is no indexed accessor in this class.
            /// </summary>
            public static string richardTalk_1 { get { return LocalizationManager.GetTranslation("Events/richardTalk_1", true, 0, true, false, null, null); } }
            public static string richardTalk_2 { get { return LocalizationManager.GetTranslation("Events/richardTalk_2", true, 0, true, false, null, null); } }
            public static string richardTalk_3 { get { return LocalizationManager.GetTranslation("Events/richardTalk_3", true, 0, true, false, null, null); } }
            public static string richardTalk_4 { get { return LocalizationManager.GetTranslation("Events/richardTalk_4", true, 0, true, false, null, null); } }
            public static string richardTalk_5 { get { return LocalizationManager.GetTranslation("Events/richardTalk_5", true, 0, true, false, null, null); } }
            public static string richardTalk_6 { get { return LocalizationManager.GetTranslation("Events/richardTalk_6", true, 0, true, false, null, null); } }
            public static string richardTalk_7 { get { return LocalizationManager.GetTranslation("Events/richardTalk_7", true, 0, true, false, null, null); } }
            public static string richardTalk_8 { get { return LocalizationManager.GetTranslation("Events/richardTalk_8", true, 0, true, false, null, null); } }
            public static string richardTalk_9 { get { return LocalizationManager.GetTranslation("Events/richardTalk_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Every key in this class carries the Gui/ prefix. Several keys come as a general form
        /// plus variants, such as learn with learnBattery, learnElectro, learnFood and learnWood,
        /// and each one is a separate lookup.
        /// </summary>
        public static class Gui
        {
            public static string burryBody { get { return LocalizationManager.GetTranslation("Gui/burryBody", true, 0, true, false, null, null); } }
            public static string dismantle { get { return LocalizationManager.GetTranslation("Gui/dismantle", true, 0, true, false, null, null); } }
            public static string eat { get { return LocalizationManager.GetTranslation("Gui/eat", true, 0, true, false, null, null); } }
            public static string eatBody { get { return LocalizationManager.GetTranslation("Gui/eatBody", true, 0, true, false, null, null); } }
            public static string fixObject { get { return LocalizationManager.GetTranslation("Gui/fixObject", true, 0, true, false, null, null); } }
            public static string flyAway { get { return LocalizationManager.GetTranslation("Gui/flyAway", true, 0, true, false, null, null); } }
            public static string kill { get { return LocalizationManager.GetTranslation("Gui/kill", true, 0, true, false, null, null); } }
            /// <summary>
            /// The general key and its four variants aren't derived from each other. Editing the
            /// text behind "Gui/learn" does nothing to "Gui/learnWood", because each getter asks
            /// for its own literal only.
            /// </summary>
            public static string learn { get { return LocalizationManager.GetTranslation("Gui/learn", true, 0, true, false, null, null); } }
            public static string learnBattery { get { return LocalizationManager.GetTranslation("Gui/learnBattery", true, 0, true, false, null, null); } }
            public static string learnElectro { get { return LocalizationManager.GetTranslation("Gui/learnElectro", true, 0, true, false, null, null); } }
            public static string learnFood { get { return LocalizationManager.GetTranslation("Gui/learnFood", true, 0, true, false, null, null); } }
            public static string learnWood { get { return LocalizationManager.GetTranslation("Gui/learnWood", true, 0, true, false, null, null); } }
            public static string rest { get { return LocalizationManager.GetTranslation("Gui/rest", true, 0, true, false, null, null); } }
            public static string stop { get { return LocalizationManager.GetTranslation("Gui/stop", true, 0, true, false, null, null); } }
            /// <summary>
            /// These two keys end in digits that belong to the key string itself. They aren't
            /// format arguments, because every call here passes the same fixed arguments and
            /// nothing is filled in at run time by this code.
            /// </summary>
            public static string timeX1 { get { return LocalizationManager.GetTranslation("Gui/timeX1", true, 0, true, false, null, null); } }
            public static string timeX4 { get { return LocalizationManager.GetTranslation("Gui/timeX4", true, 0, true, false, null, null); } }
            public static string upgradeObject { get { return LocalizationManager.GetTranslation("Gui/upgradeObject", true, 0, true, false, null, null); } }
            /// <summary>
            /// As with the learn group, work is followed by four variants under the same stem.
            /// Ordinal order places workBattery, workElectro, workFood and workWood after work
            /// because the shorter string sorts first when it is a prefix of the longer one.
            /// </summary>
            public static string work { get { return LocalizationManager.GetTranslation("Gui/work", true, 0, true, false, null, null); } }
            public static string workBattery { get { return LocalizationManager.GetTranslation("Gui/workBattery", true, 0, true, false, null, null); } }
            public static string workElectro { get { return LocalizationManager.GetTranslation("Gui/workElectro", true, 0, true, false, null, null); } }
            public static string workFood { get { return LocalizationManager.GetTranslation("Gui/workFood", true, 0, true, false, null, null); } }
            public static string workWood { get { return LocalizationManager.GetTranslation("Gui/workWood", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Every key in this class carries the Help/ prefix. The back key here, "Help/back", is a
        /// different entry from "Menu/back" in Menu. The nesting lets both properties share the C#
        /// name back without clashing, and a caller picks one by writing its class.
        /// </summary>
        public static class Help
        {
            public static string accept { get { return LocalizationManager.GetTranslation("Help/accept", true, 0, true, false, null, null); } }
            public static string activePause { get { return LocalizationManager.GetTranslation("Help/activePause", true, 0, true, false, null, null); } }
            /// <summary>
            /// Reading ScriptLocalization.Help.back fetches "Help/back" only. Switching a caller to
            /// Menu.back changes which entry is looked up even though the property name stays the
            /// same.
            /// </summary>
            public static string back { get { return LocalizationManager.GetTranslation("Help/back", true, 0, true, false, null, null); } }
            public static string cancel { get { return LocalizationManager.GetTranslation("Help/cancel", true, 0, true, false, null, null); } }
            public static string choose { get { return LocalizationManager.GetTranslation("Help/choose", true, 0, true, false, null, null); } }
            public static string confirm { get { return LocalizationManager.GetTranslation("Help/confirm", true, 0, true, false, null, null); } }
            public static string fastForward { get { return LocalizationManager.GetTranslation("Help/fastForward", true, 0, true, false, null, null); } }
            public static string menuNavigation { get { return LocalizationManager.GetTranslation("Help/menuNavigation", true, 0, true, false, null, null); } }
            public static string moveCamera { get { return LocalizationManager.GetTranslation("Help/moveCamera", true, 0, true, false, null, null); } }
            public static string nextObject { get { return LocalizationManager.GetTranslation("Help/nextObject", true, 0, true, false, null, null); } }
            public static string pause { get { return LocalizationManager.GetTranslation("Help/pause", true, 0, true, false, null, null); } }
            public static string previousObject { get { return LocalizationManager.GetTranslation("Help/previousObject", true, 0, true, false, null, null); } }
            public static string undo { get { return LocalizationManager.GetTranslation("Help/undo", true, 0, true, false, null, null); } }
            public static string zoomIn { get { return LocalizationManager.GetTranslation("Help/zoomIn", true, 0, true, false, null, null); } }
            public static string zoomOut { get { return LocalizationManager.GetTranslation("Help/zoomOut", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// The members are in ordinal string order. Names starting with a capital, Chinese through
        /// Spanish including MenuResetSurvival, come before names starting with a lowercase letter
        /// such as achievements, because uppercase letters sort below lowercase ones. The order has
        /// no effect on behaviour.
        /// </summary>
        public static class Menu
        {
            /// <summary>
            /// The language properties name the language in English in both the property and the
            /// key. What the call returns depends on the translation data loaded at run time, not
            /// on this code.
            /// </summary>
            public static string Chinese { get { return LocalizationManager.GetTranslation("Menu/Chinese", true, 0, true, false, null, null); } }
            public static string Czech { get { return LocalizationManager.GetTranslation("Menu/Czech", true, 0, true, false, null, null); } }
            public static string English { get { return LocalizationManager.GetTranslation("Menu/English", true, 0, true, false, null, null); } }
            public static string French { get { return LocalizationManager.GetTranslation("Menu/French", true, 0, true, false, null, null); } }
            public static string German { get { return LocalizationManager.GetTranslation("Menu/German", true, 0, true, false, null, null); } }
            public static string Hungarian { get { return LocalizationManager.GetTranslation("Menu/Hungarian", true, 0, true, false, null, null); } }
            public static string Italian { get { return LocalizationManager.GetTranslation("Menu/Italian", true, 0, true, false, null, null); } }
            public static string Japanese { get { return LocalizationManager.GetTranslation("Menu/Japanese", true, 0, true, false, null, null); } }
            public static string Korean { get { return LocalizationManager.GetTranslation("Menu/Korean", true, 0, true, false, null, null); } }
            /// <summary>
            /// Unlike menuResetProgress and menuResetStory further down, this name and its key
            /// begin with a capital M. C# identifiers are case-sensitive, so callers must write
            /// this exact spelling. The capital is also why it sorts among the language names.
            /// </summary>
            public static string MenuResetSurvival { get { return LocalizationManager.GetTranslation("Menu/MenuResetSurvival", true, 0, true, false, null, null); } }
            public static string Polish { get { return LocalizationManager.GetTranslation("Menu/Polish", true, 0, true, false, null, null); } }
            public static string Portuguese { get { return LocalizationManager.GetTranslation("Menu/Portuguese", true, 0, true, false, null, null); } }
            public static string Russian { get { return LocalizationManager.GetTranslation("Menu/Russian", true, 0, true, false, null, null); } }
            public static string Spanish { get { return LocalizationManager.GetTranslation("Menu/Spanish", true, 0, true, false, null, null); } }
            public static string achievements { get { return LocalizationManager.GetTranslation("Menu/achievements", true, 0, true, false, null, null); } }
            public static string adsBought { get { return LocalizationManager.GetTranslation("Menu/adsBought", true, 0, true, false, null, null); } }
            public static string adsPlay { get { return LocalizationManager.GetTranslation("Menu/adsPlay", true, 0, true, false, null, null); } }
            /// <summary>
            /// "Menu/back" is separate from the back property in Help. Two properties named back
            /// exist, and only the enclosing class tells them apart at the call site.
            /// </summary>
            public static string back { get { return LocalizationManager.GetTranslation("Menu/back", true, 0, true, false, null, null); } }
            public static string backToMenu { get { return LocalizationManager.GetTranslation("Menu/backToMenu", true, 0, true, false, null, null); } }
            /// <summary>
            /// Keys that look like question prompts, such as this one and newGameAsk, go through
            /// the same call with no arguments. Any text they return comes back exactly as
            /// GetTranslation produces it.
            /// </summary>
            public static string confirmationAsk { get { return LocalizationManager.GetTranslation("Menu/confirmationAsk", true, 0, true, false, null, null); } }
            public static string continueGame { get { return LocalizationManager.GetTranslation("Menu/continueGame", true, 0, true, false, null, null); } }
            public static string creative_easy { get { return LocalizationManager.GetTranslation("Menu/creative_easy", true, 0, true, false, null, null); } }
            public static string creative_hard { get { return LocalizationManager.GetTranslation("Menu/creative_hard", true, 0, true, false, null, null); } }
            public static string creative_medium { get { return LocalizationManager.GetTranslation("Menu/creative_medium", true, 0, true, false, null, null); } }
            public static string dailyRewardSubtitle { get { return LocalizationManager.GetTranslation("Menu/dailyRewardSubtitle", true, 0, true, false, null, null); } }
            public static string dailyRewardTitle { get { return LocalizationManager.GetTranslation("Menu/dailyRewardTitle", true, 0, true, false, null, null); } }
            public static string diamondsBought { get { return LocalizationManager.GetTranslation("Menu/diamondsBought", true, 0, true, false, null, null); } }
            public static string difficulty { get { return LocalizationManager.GetTranslation("Menu/difficulty", true, 0, true, false, null, null); } }
            public static string easy { get { return LocalizationManager.GetTranslation("Menu/easy", true, 0, true, false, null, null); } }
            public static string exit { get { return LocalizationManager.GetTranslation("Menu/exit", true, 0, true, false, null, null); } }
            public static string exitGame { get { return LocalizationManager.GetTranslation("Menu/exitGame", true, 0, true, false, null, null); } }
            public static string facebook { get { return LocalizationManager.GetTranslation("Menu/facebook", true, 0, true, false, null, null); } }
            public static string fullScreen { get { return LocalizationManager.GetTranslation("Menu/fullScreen", true, 0, true, false, null, null); } }
            public static string hard { get { return LocalizationManager.GetTranslation("Menu/hard", true, 0, true, false, null, null); } }
            public static string help { get { return LocalizationManager.GetTranslation("Menu/help", true, 0, true, false, null, null); } }
            public static string language { get { return LocalizationManager.GetTranslation("Menu/language", true, 0, true, false, null, null); } }
            public static string leaderboard { get { return LocalizationManager.GetTranslation("Menu/leaderboard", true, 0, true, false, null, null); } }
            public static string medium { get { return LocalizationManager.GetTranslation("Menu/medium", true, 0, true, false, null, null); } }
            /// <summary>
            /// Two of the three reset keys start with a lowercase m and sit here in sorted order.
            /// The third, MenuResetSurvival, sits near the top because of its capital letter, so
            /// the three aren't next to each other in the listing.
            /// </summary>
            public static string menuResetProgress { get { return LocalizationManager.GetTranslation("Menu/menuResetProgress", true, 0, true, false, null, null); } }
            public static string menuResetStory { get { return LocalizationManager.GetTranslation("Menu/menuResetStory", true, 0, true, false, null, null); } }
            public static string menuShop { get { return LocalizationManager.GetTranslation("Menu/menuShop", true, 0, true, false, null, null); } }
            public static string newGame { get { return LocalizationManager.GetTranslation("Menu/newGame", true, 0, true, false, null, null); } }
            public static string newGameAsk { get { return LocalizationManager.GetTranslation("Menu/newGameAsk", true, 0, true, false, null, null); } }
            public static string no { get { return LocalizationManager.GetTranslation("Menu/no", true, 0, true, false, null, null); } }
            public static string normal { get { return LocalizationManager.GetTranslation("Menu/normal", true, 0, true, false, null, null); } }
            public static string notifications { get { return LocalizationManager.GetTranslation("Menu/notifications", true, 0, true, false, null, null); } }
            /// <summary>
            /// Short keys such as off, ok and on are ordinary entries. Ordinal order puts off
            /// before ok before on because 'f' &lt; 'k' &lt; 'n' in the second character.
            /// </summary>
            public static string off { get { return LocalizationManager.GetTranslation("Menu/off", true, 0, true, false, null, null); } }
            public static string ok { get { return LocalizationManager.GetTranslation("Menu/ok", true, 0, true, false, null, null); } }
            public static string on { get { return LocalizationManager.GetTranslation("Menu/on", true, 0, true, false, null, null); } }
            public static string playForFreeSubtitle { get { return LocalizationManager.GetTranslation("Menu/playForFreeSubtitle", true, 0, true, false, null, null); } }
            public static string playForFreeTitle { get { return LocalizationManager.GetTranslation("Menu/playForFreeTitle", true, 0, true, false, null, null); } }
            public static string powerSaving { get { return LocalizationManager.GetTranslation("Menu/powerSaving", true, 0, true, false, null, null); } }
            public static string purchaseRevive { get { return LocalizationManager.GetTranslation("Menu/purchaseRevive", true, 0, true, false, null, null); } }
            public static string purchaseSucceedTitle { get { return LocalizationManager.GetTranslation("Menu/purchaseSucceedTitle", true, 0, true, false, null, null); } }
            public static string rateUsSubtitle { get { return LocalizationManager.GetTranslation("Menu/rateUsSubtitle", true, 0, true, false, null, null); } }
            public static string rateUsTitle { get { return LocalizationManager.GetTranslation("Menu/rateUsTitle", true, 0, true, false, null, null); } }
            public static string resolution { get { return LocalizationManager.GetTranslation("Menu/resolution", true, 0, true, false, null, null); } }
            /// <summary>
            /// The three added keys share a suffix and differ only in the resource word. Each is
            /// fetched by its own literal, and this code supplies no amount or count value to them.
            /// </summary>
            public static string resourcesElectroAdded { get { return LocalizationManager.GetTranslation("Menu/resourcesElectroAdded", true, 0, true, false, null, null); } }
            public static string resourcesFoodAdded { get { return LocalizationManager.GetTranslation("Menu/resourcesFoodAdded", true, 0, true, false, null, null); } }
            public static string resourcesWoodAdded { get { return LocalizationManager.GetTranslation("Menu/resourcesWoodAdded", true, 0, true, false, null, null); } }
            public static string restorePurchase { get { return LocalizationManager.GetTranslation("Menu/restorePurchase", true, 0, true, false, null, null); } }
            public static string reviveBought { get { return LocalizationManager.GetTranslation("Menu/reviveBought", true, 0, true, false, null, null); } }
            public static string screen { get { return LocalizationManager.GetTranslation("Menu/screen", true, 0, true, false, null, null); } }
            public static string settings { get { return LocalizationManager.GetTranslation("Menu/settings", true, 0, true, false, null, null); } }
            public static string share { get { return LocalizationManager.GetTranslation("Menu/share", true, 0, true, false, null, null); } }
            /// <summary>
            /// The two share messages are separate keys that differ only in the trailing digit. The
            /// digit is part of the key string, not an index that is computed.
            /// </summary>
            public static string shareMessage1 { get { return LocalizationManager.GetTranslation("Menu/shareMessage1", true, 0, true, false, null, null); } }
            public static string shareMessage2 { get { return LocalizationManager.GetTranslation("Menu/shareMessage2", true, 0, true, false, null, null); } }
            public static string shopBuy { get { return LocalizationManager.GetTranslation("Menu/shopBuy", true, 0, true, false, null, null); } }
            public static string shopBuyDiamonds { get { return LocalizationManager.GetTranslation("Menu/shopBuyDiamonds", true, 0, true, false, null, null); } }
            public static string shopHideAds { get { return LocalizationManager.GetTranslation("Menu/shopHideAds", true, 0, true, false, null, null); } }
            public static string shopMore { get { return LocalizationManager.GetTranslation("Menu/shopMore", true, 0, true, false, null, null); } }
            public static string shopResourcesSubtitle { get { return LocalizationManager.GetTranslation("Menu/shopResourcesSubtitle", true, 0, true, false, null, null); } }
            public static string shopResourcesTitle { get { return LocalizationManager.GetTranslation("Menu/shopResourcesTitle", true, 0, true, false, null, null); } }
            /// <summary>
            /// The shop keys are grouped by their shared shop prefix only because of alphabetical
            /// sorting. storyBought, storyLockedMessage and storyLockedTitle follow because "sto"
            /// sorts after "sho".
            /// </summary>
            public static string shopUnlockStory { get { return LocalizationManager.GetTranslation("Menu/shopUnlockStory", true, 0, true, false, null, null); } }
            public static string storyBought { get { return LocalizationManager.GetTranslation("Menu/storyBought", true, 0, true, false, null, null); } }
            public static string storyLockedMessage { get { return LocalizationManager.GetTranslation("Menu/storyLockedMessage", true, 0, true, false, null, null); } }
            public static string storyLockedTitle { get { return LocalizationManager.GetTranslation("Menu/storyLockedTitle", true, 0, true, false, null, null); } }
            public static string storyMode { get { return LocalizationManager.GetTranslation("Menu/storyMode", true, 0, true, false, null, null); } }
            public static string survival { get { return LocalizationManager.GetTranslation("Menu/survival", true, 0, true, false, null, null); } }
            public static string tapToStart { get { return LocalizationManager.GetTranslation("Menu/tapToStart", true, 0, true, false, null, null); } }
            public static string voiceOvers { get { return LocalizationManager.GetTranslation("Menu/voiceOvers", true, 0, true, false, null, null); } }
            public static string volume { get { return LocalizationManager.GetTranslation("Menu/volume", true, 0, true, false, null, null); } }
            public static string window { get { return LocalizationManager.GetTranslation("Menu/window", true, 0, true, false, null, null); } }
            /// <summary>
            /// This is the last member of Menu in ordinal order. A new Menu key should be placed by
            /// that same ordering if the listing is to stay sorted, though the position changes
            /// nothing at run time.
            /// </summary>
            public static string yes { get { return LocalizationManager.GetTranslation("Menu/yes", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Holds eight name keys under the Names/ prefix, one per property. Each property name
        /// matches the key segment after the slash and the prefix of one Story_ class below, but no
        /// code here connects a name key to its Story_ class.
        /// </summary>
        public static class Names
        {
            /// <summary>
            /// The key literal is in lowercase, matching the property. The Story_ classes, by
            /// contrast, use a capitalised segment in their prefixes, so the two key spellings
            /// aren't interchangeable.
            /// </summary>
            public static string anna { get { return LocalizationManager.GetTranslation("Names/anna", true, 0, true, false, null, null); } }
            public static string desmond { get { return LocalizationManager.GetTranslation("Names/desmond", true, 0, true, false, null, null); } }
            public static string jacob { get { return LocalizationManager.GetTranslation("Names/jacob", true, 0, true, false, null, null); } }
            public static string john { get { return LocalizationManager.GetTranslation("Names/john", true, 0, true, false, null, null); } }
            public static string juliett { get { return LocalizationManager.GetTranslation("Names/juliett", true, 0, true, false, null, null); } }
            public static string kate { get { return LocalizationManager.GetTranslation("Names/kate", true, 0, true, false, null, null); } }
            public static string mark { get { return LocalizationManager.GetTranslation("Names/mark", true, 0, true, false, null, null); } }
            public static string richard { get { return LocalizationManager.GetTranslation("Names/richard", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Every key in this class carries the Notifications/ prefix. Broken and fixed messages
        /// come in pairs for each engine and for the power module; the powerplant has only a broken
        /// key in this class.
        /// </summary>
        public static class Notifications
        {
            public static string coldOutside { get { return LocalizationManager.GetTranslation("Notifications/coldOutside", true, 0, true, false, null, null); } }
            public static string coldShelter { get { return LocalizationManager.GetTranslation("Notifications/coldShelter", true, 0, true, false, null, null); } }
            public static string feelsBad { get { return LocalizationManager.GetTranslation("Notifications/feelsBad", true, 0, true, false, null, null); } }
            public static string isCold { get { return LocalizationManager.GetTranslation("Notifications/isCold", true, 0, true, false, null, null); } }
            public static string isDead { get { return LocalizationManager.GetTranslation("Notifications/isDead", true, 0, true, false, null, null); } }
            public static string isFull { get { return LocalizationManager.GetTranslation("Notifications/isFull", true, 0, true, false, null, null); } }
            /// <summary>
            /// Each side of a pair, broken and fixed, is a separate property and key. Showing one
            /// doesn't fetch the other; a caller reads whichever property it needs.
            /// </summary>
            public static string leftEngineBroken { get { return LocalizationManager.GetTranslation("Notifications/leftEngineBroken", true, 0, true, false, null, null); } }
            public static string leftEngineFixed { get { return LocalizationManager.GetTranslation("Notifications/leftEngineFixed", true, 0, true, false, null, null); } }
            public static string needFix { get { return LocalizationManager.GetTranslation("Notifications/needFix", true, 0, true, false, null, null); } }
            public static string needFood { get { return LocalizationManager.GetTranslation("Notifications/needFood", true, 0, true, false, null, null); } }
            public static string needRest { get { return LocalizationManager.GetTranslation("Notifications/needRest", true, 0, true, false, null, null); } }
            /// <summary>
            /// noPower sorts ahead of powerModuleBroken because 'n' &lt; 'p'. The listing is
            /// alphabetical, not grouped by subsystem.
            /// </summary>
            public static string noPower { get { return LocalizationManager.GetTranslation("Notifications/noPower", true, 0, true, false, null, null); } }
            public static string powerModuleBroken { get { return LocalizationManager.GetTranslation("Notifications/powerModuleBroken", true, 0, true, false, null, null); } }
            public static string powerModuleFixed { get { return LocalizationManager.GetTranslation("Notifications/powerModuleFixed", true, 0, true, false, null, null); } }
            public static string powerplantBroken { get { return LocalizationManager.GetTranslation("Notifications/powerplantBroken", true, 0, true, false, null, null); } }
            public static string rightEngineBroken { get { return LocalizationManager.GetTranslation("Notifications/rightEngineBroken", true, 0, true, false, null, null); } }
            public static string rightEngineFixed { get { return LocalizationManager.GetTranslation("Notifications/rightEngineFixed", true, 0, true, false, null, null); } }
            public static string shipReady { get { return LocalizationManager.GetTranslation("Notifications/shipReady", true, 0, true, false, null, null); } }
            /// <summary>
            /// This is the last notification key in ordinal order. As with every getter, a misspelt
            /// literal here would compile and only show up at run time.
            /// </summary>
            public static string stormExpected { get { return LocalizationManager.GetTranslation("Notifications/stormExpected", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Each Story_ class holds fifteen keys, dialog_1 to dialog_15, under its own prefix. The
        /// classes differ only in that prefix, so changing the key pattern means editing all eight
        /// classes in the same way.
        /// </summary>
        public static class Story_Anna
        {
            /// <summary>
            /// In ordinal order dialog_1 comes before dialog_10 because it is a prefix of the
            /// longer string. dialog_15 comes before dialog_2 because '1' &lt; '2' at the first
            /// differing character. That is why the listing reads 1, 10–15, 2–9.
            /// </summary>
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_14", true, 0, true, false, null, null); } }
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_15", true, 0, true, false, null, null); } }
            /// <summary>
            /// dialog_2 follows dialog_15 only because of the text sort described above. Callers
            /// that want the entries in story order must name them in numeric order themselves.
            /// </summary>
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_8", true, 0, true, false, null, null); } }
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_Anna/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// This class has the same fifteen-entry shape under the Story_Desmond/ prefix. A property
        /// here and one with the same name in another Story_ class fetch different keys.
        /// </summary>
        public static class Story_Desmond
        {
            /// <summary>
            /// ScriptLocalization.Story_Desmond.dialog_1 fetches "Story_Desmond/dialog_1". The
            /// matching property in Story_Anna fetches "Story_Anna/dialog_1", and nothing falls
            /// back from one to the other in this code.
            /// </summary>
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_14", true, 0, true, false, null, null); } }
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_15", true, 0, true, false, null, null); } }
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_8", true, 0, true, false, null, null); } }
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_Desmond/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// This class has the same fifteen-entry shape under the Story_Jacob/ prefix, listed in the
        /// same ordinal order as the other Story_ classes.
        /// </summary>
        public static class Story_Jacob
        {
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_14", true, 0, true, false, null, null); } }
            /// <summary>
            /// dialog_15 is the highest number in each Story_ class. A sixteenth entry would need a
            /// new property and a new literal in every class that is meant to have one.
            /// </summary>
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_15", true, 0, true, false, null, null); } }
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_8", true, 0, true, false, null, null); } }
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_Jacob/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// This class has the same fifteen-entry shape under the Story_John/ prefix. Only the
        /// prefix in each literal separates its keys from the other seven Story_ classes.
        /// </summary>
        public static class Story_John
        {
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_John/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_John/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_John/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_John/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_John/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_John/dialog_14", true, 0, true, false, null, null); } }
            /// <summary>
            /// The key prefix here is typed by hand. Copying a line from another Story_ class
            /// without changing it would compile but fetch that other class's entry.
            /// </summary>
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_John/dialog_15", true, 0, true, false, null, null); } }
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_John/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_John/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_John/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_John/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_John/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_John/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_John/dialog_8", true, 0, true, false, null, null); } }
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_John/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// This class has the same fifteen-entry shape under the Story_Juliett/ prefix. The
        /// spelling in the prefix must match the data exactly, since the getter passes it through
        /// unchanged.
        /// </summary>
        public static class Story_Juliett
        {
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_14", true, 0, true, false, null, null); } }
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_15", true, 0, true, false, null, null); } }
            /// <summary>
            /// After the double-digit keys, the listing resumes at dialog_2 here, as in every
            /// Story_ class.
            /// </summary>
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_8", true, 0, true, false, null, null); } }
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_Juliett/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// This class has the same fifteen-entry shape under the Story_Kate/ prefix. Every getter
        /// uses the same argument list as the rest of the class.
        /// </summary>
        public static class Story_Kate
        {
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_14", true, 0, true, false, null, null); } }
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_15", true, 0, true, false, null, null); } }
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_8", true, 0, true, false, null, null); } }
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_Kate/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// This class has the same fifteen-entry shape under the Story_Mark/ prefix. Events above
        /// also holds a separate enter key for the same name, which lives under Events/ and not
        /// here.
        /// </summary>
        public static class Story_Mark
        {
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_14", true, 0, true, false, null, null); } }
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_15", true, 0, true, false, null, null); } }
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_8", true, 0, true, false, null, null); } }
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_Mark/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// This class has the same fifteen-entry shape under the Story_Richard/ prefix. The
        /// numbered talk keys in Events are a different series with their own prefix and aren't
        /// reached through this class.
        /// </summary>
        public static class Story_Richard
        {
            public static string dialog_1 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_1", true, 0, true, false, null, null); } }
            public static string dialog_10 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_10", true, 0, true, false, null, null); } }
            public static string dialog_11 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_11", true, 0, true, false, null, null); } }
            public static string dialog_12 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_12", true, 0, true, false, null, null); } }
            public static string dialog_13 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_13", true, 0, true, false, null, null); } }
            public static string dialog_14 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_14", true, 0, true, false, null, null); } }
            public static string dialog_15 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_15", true, 0, true, false, null, null); } }
            public static string dialog_2 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_2", true, 0, true, false, null, null); } }
            public static string dialog_3 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_3", true, 0, true, false, null, null); } }
            public static string dialog_4 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_4", true, 0, true, false, null, null); } }
            public static string dialog_5 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_5", true, 0, true, false, null, null); } }
            public static string dialog_6 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_6", true, 0, true, false, null, null); } }
            public static string dialog_7 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_7", true, 0, true, false, null, null); } }
            public static string dialog_8 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_8", true, 0, true, false, null, null); } }
            /// <summary>
            /// dialog_9 is last because '9' sorts above every other leading digit. This is the end
            /// of the Story_ classes.
            /// </summary>
            public static string dialog_9 { get { return LocalizationManager.GetTranslation("Story_Richard/dialog_9", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// Every key in this class carries the Tutorial/ prefix. It holds twenty numbered keys,
        /// tutorial_1 to tutorial_20, followed by named keys such as tutorial_badCondition and
        /// tutorial_upgrade, each with its own literal.
        /// </summary>
        public static class Tutorial
        {
            /// <summary>
            /// This is the start of the numbered run. In ordinal order tutorial_1 is followed by
            /// tutorial_10 to tutorial_19 before tutorial_2, for the same reason as in the Story_
            /// classes.
            /// </summary>
            public static string tutorial_1 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_1", true, 0, true, false, null, null); } }
            public static string tutorial_10 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_10", true, 0, true, false, null, null); } }
            public static string tutorial_11 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_11", true, 0, true, false, null, null); } }
            public static string tutorial_12 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_12", true, 0, true, false, null, null); } }
            public static string tutorial_13 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_13", true, 0, true, false, null, null); } }
            public static string tutorial_14 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_14", true, 0, true, false, null, null); } }
            public static string tutorial_15 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_15", true, 0, true, false, null, null); } }
            public static string tutorial_16 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_16", true, 0, true, false, null, null); } }
            public static string tutorial_17 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_17", true, 0, true, false, null, null); } }
            public static string tutorial_18 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_18", true, 0, true, false, null, null); } }
            public static string tutorial_19 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_19", true, 0, true, false, null, null); } }
            public static string tutorial_2 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_2", true, 0, true, false, null, null); } }
            /// <summary>
            /// tutorial_20 lands between tutorial_2 and tutorial_3. It shares the leading '2' with
            /// tutorial_2, which sorts first because it is the shorter string, and '2' &lt; '3'
            /// puts it ahead of tutorial_3.
            /// </summary>
            public static string tutorial_20 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_20", true, 0, true, false, null, null); } }
            public static string tutorial_3 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_3", true, 0, true, false, null, null); } }
            public static string tutorial_4 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_4", true, 0, true, false, null, null); } }
            public static string tutorial_5 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_5", true, 0, true, false, null, null); } }
            public static string tutorial_6 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_6", true, 0, true, false, null, null); } }
            public static string tutorial_7 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_7", true, 0, true, false, null, null); } }
            public static string tutorial_8 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_8", true, 0, true, false, null, null); } }
            public static string tutorial_9 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_9", true, 0, true, false, null, null); } }
            /// <summary>
            /// The named keys come after every numbered one because, in the character right after
            /// tutorial_, digits sort below lowercase letters. tutorial_9 therefore comes before
            /// tutorial_badCondition.
            /// </summary>
            public static string tutorial_badCondition { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_badCondition", true, 0, true, false, null, null); } }
            /// <summary>
            /// The four character keys end in digits that are part of each literal.
            /// tutorial_character1 is fetched as written and isn't built from a base name plus a
            /// number.
            /// </summary>
            public static string tutorial_character1 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_character1", true, 0, true, false, null, null); } }
            public static string tutorial_character2 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_character2", true, 0, true, false, null, null); } }
            public static string tutorial_character3 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_character3", true, 0, true, false, null, null); } }
            public static string tutorial_character4 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_character4", true, 0, true, false, null, null); } }
            public static string tutorial_coldInside { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_coldInside", true, 0, true, false, null, null); } }
            /// <summary>
            /// The two coldOutside keys come after coldInside because 'I' &lt; 'O'. Each is still a
            /// separate entry.
            /// </summary>
            public static string tutorial_coldOutside1 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_coldOutside1", true, 0, true, false, null, null); } }
            public static string tutorial_coldOutside2 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_coldOutside2", true, 0, true, false, null, null); } }
            public static string tutorial_navigation1 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_navigation1", true, 0, true, false, null, null); } }
            public static string tutorial_navigation2 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_navigation2", true, 0, true, false, null, null); } }
            public static string tutorial_objectBroken { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_objectBroken", true, 0, true, false, null, null); } }
            public static string tutorial_powerplantBroken { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_powerplantBroken", true, 0, true, false, null, null); } }
            /// <summary>
            /// The five resources keys run from 1 to 5 with no gaps. As in the rest of this class,
            /// a caller who wants them in order must read each property by name.
            /// </summary>
            public static string tutorial_resources1 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_resources1", true, 0, true, false, null, null); } }
            public static string tutorial_resources2 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_resources2", true, 0, true, false, null, null); } }
            public static string tutorial_resources3 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_resources3", true, 0, true, false, null, null); } }
            public static string tutorial_resources4 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_resources4", true, 0, true, false, null, null); } }
            public static string tutorial_resources5 { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_resources5", true, 0, true, false, null, null); } }
            /// <summary>
            /// This is the last Tutorial entry in ordinal order, closing the nested classes.
            /// </summary>
            public static string tutorial_upgrade { get { return LocalizationManager.GetTranslation("Tutorial/tutorial_upgrade", true, 0, true, false, null, null); } }
        }

        /// <summary>
        /// These three properties sit directly on ScriptLocalization, and their keys have no slash
        /// or category segment. They are read as ScriptLocalization.atlasReserved and so on, and
        /// they go through the same GetTranslation call as every other getter.
        /// </summary>
        public static string atlasReserved { get { return LocalizationManager.GetTranslation("atlasReserved", true, 0, true, false, null, null); } }
        /// <summary>
        /// This key and fontRegular below differ only in the word after font. Each is a separate
        /// lookup, and the returned string is whatever the call yields for that exact key.
        /// </summary>
        public static string fontBold { get { return LocalizationManager.GetTranslation("fontBold", true, 0, true, false, null, null); } }
        /// <summary>
        /// This is the final property in the class. A new top-level key would go on this level
        /// without a class prefix in its literal, like the three here.
        /// </summary>
        public static string fontRegular { get { return LocalizationManager.GetTranslation("fontRegular", true, 0, true, false, null, null); } }
    }
}
