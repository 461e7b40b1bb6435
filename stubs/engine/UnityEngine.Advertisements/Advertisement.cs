// Stand-in for UnityEngine.Advertisements (engine not available here): src only imports the namespace.
namespace UnityEngine.Advertisements {

    /// <summary>Placeholder so the namespace exists (no member is used).</summary>
    public static class Advertisement {
    }
}
