// Stand-in for the game's in-app purchase manager (billing service not available here): nothing is ever bought.
using UnityEngine;

/// <summary>
/// Billing answers unpaid: the story mode is not bought and there are no diamonds. Nothing in the
/// game sets storyPurchased, and the game only spends diamonds, so only a test's own call changes
/// them. Made on first use and kept across scenes.
/// </summary>
public class IAPManager : MonoBehaviour {

    /// <summary>
    /// Units of wood, food or electro granted for one watched rewarded ad.
    /// </summary>
    public const int ADS_RESOURCES_COUNT = 5;
    /// <summary>
    /// Units of wood, food or electro bought with one diamond.
    /// </summary>
    public const int DIAMOND_RESOURCES_COUNT = 10;

    static IAPManager s_Instance;

    public int diamondsNumber;
    public bool storyPurchased;

    public static IAPManager Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<IAPManager>();
            }
            if (s_Instance == null) {
                s_Instance = new GameObject("IAPManager").AddComponent<IAPManager>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            return s_Instance;
        }
    }

    public bool IsStoryPurchased() {
        return storyPurchased;
    }
}
