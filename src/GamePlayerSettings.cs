/// <summary>
/// Colonist tuning. Speeds are per game minute (multiplied by Time.deltaTime and both game speed
/// factors); work speeds run a work cycle's timer toward TimeSettings.LerpDuration. Times used in
/// WaitForSeconds are real seconds at normal speed. Levels (eat, rest, body temperature, symmetry,
/// skills) run from 0 to 1.
/// </summary>
public static class GamePlayerSettings {

    // Positions (world units) and spacing.
    public const float BasePlayerPosY = 0f;
    /// <summary>Where Mark and the other newcomers walk in.</summary>
    public const float MarkSpawnPointPosX = -20f;
    /// <summary>Richard comes in from the other side.</summary>
    public const float RichardSpawnPointPosX = 20f;
    public const float PlayerMoveSpeed = 2f;
    /// <summary>X spacing of colonists waiting in a node queue.</summary>
    public const float PlayerQueueSpace = 1.2f;

    // Sorting orders of the colonist's mesh.
    public const int CapsuleLayer = 2;
    public const int PowerplantLayer = 4;
    public const int WorkingLayer = 6;
    public const int WalkingLayer = 10;

    // Work: a speed of 1 fills a backpack in an hour.
    public const float WorkWoodSpeed = 1f;
    public const float WorkFoodSpeed = 1f;
    public const float WorkElectroSpeed = 1f;
    public const float DumpResourcesSpeed = 2f;
    /// <summary>Seconds between battery charges (each adds the battery skill).</summary>
    public const float WorkBatterySpeed = 5f;
    /// <summary>Seconds per food eaten.</summary>
    public const float EatOneUnitTime = 2f;
    /// <summary>Seconds per 0.01 of skill learned: a whole skill in 100 ticks (5 game hours).</summary>
    public const float LearnTime = 3f;
    /// <summary>Backpack size at skill 1.</summary>
    public const float MaxResourcesCapacity = 10f;
    /// <summary>Skill from which a work button is shown.</summary>
    public const float MinLevelToShowSkill = 0.2f;

    // Needs.
    /// <summary>Rest from empty to full in a capsule takes 4 hours.</summary>
    public const float HealSpeed = 0.25f;
    /// <summary>Eat level empties in 20 hours.</summary>
    public const float GetHungrySpeed = 1f / 1200f;
    /// <summary>Rest level drops at most this much a minute (less when warm).</summary>
    public const float GetTiredSpeed = 1f / 900f;
    /// <summary>Body temperature follows the shelter heat at this rate.</summary>
    public const float GetColdSpeed = 1f / 300f;
    public const float GetSymmetrySpeed = 1f / 1500f;
    /// <summary>Death animation / fade runs at this speed.</summary>
    public const float DeathSpeed = 4f;
}
