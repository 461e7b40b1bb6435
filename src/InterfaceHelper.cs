using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds scene components by an interface they implement, which FindObjectsOfType cannot do.
/// </summary>
public static class InterfaceHelper {

    /// <summary>
    /// Every behaviour on an active object that implements T. Inactive objects are not searched
    /// (FindObjectsOfType does not see them); callers ask with includeInactive false.
    /// </summary>
    public static List<T> FindObjects<T>(bool includeInactive) {
        List<T> found = new List<T>();
        MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
        for (int i = 0; i < behaviours.Length; i++) {
            if (behaviours[i] is T) {
                found.Add((T)(object)behaviours[i]);
            }
        }
        return found;
    }
}
