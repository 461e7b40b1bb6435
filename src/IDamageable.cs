/// <summary>
/// An object that can break: BreakManager breaks and tracks it, glitch areas push its symmetry level.
/// </summary>
public interface IDamageable {

    /// <summary>Game time (minutes) at which the last repair finished.</summary>
    float FixTime { get; }

    bool IsBroken { get; set; }

    /// <summary>0..1; reaching 1 breaks most objects.</summary>
    float SymmetryLevel { get; set; }
}
