using UnityEngine;

/// <summary>
/// Small numeric helpers.
/// </summary>
public static class MathTools {

    /// <summary>True when a and b differ by no more than tolerance.</summary>
    public static bool Approximation(float a, float b, float tolerance) {
        return Mathf.Abs(a - b) <= tolerance;
    }
}
