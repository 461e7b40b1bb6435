// Stand-in for UnityEngine.Assertions (engine not available here): src only imports the namespace.
namespace UnityEngine.Assertions {

    /// <summary>Placeholder so the namespace exists (no member is used).</summary>
    public static class Assert {
    }
}
