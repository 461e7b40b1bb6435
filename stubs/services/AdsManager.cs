// Stand-in for the game's rewarded-ads manager (ad networks not available here): no ad is ever loaded.
using System;
using UnityEngine;

/// <summary>
/// Rewarded ads. No ad network answers here, so no ad is loaded unless a test sets
/// rewardedAdLoaded; showing a loaded ad then counts as watched: it is used up and
/// ApplicationEvents.OnVideoAdRewardPlayer rewards the player. Made on first use and kept across
/// scenes.
/// </summary>
public class AdsManager : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs key of the time (GetDatetime units) from which the next rewarded ad is allowed;
    /// nothing here writes it.
    /// </summary>
    public const string REWARDED_ADS_TIME_PREF = "rewardedAdsTime";

    static AdsManager s_Instance;

    public bool rewardedAdLoaded;

    public static AdsManager Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<AdsManager>();
            }
            if (s_Instance == null) {
                s_Instance = new GameObject("AdsManager").AddComponent<AdsManager>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// The stored time under the key, 0 when none is stored.
    /// </summary>
    public static int GetAdsTIME(string prefKey) {
        return PlayerPrefs.GetInt(prefKey, 0);
    }

    /// <summary>
    /// Now, in seconds since 1970 (UTC).
    /// </summary>
    public static int GetDatetime() {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public bool IsAdmobRewardAdLoaded() {
        return rewardedAdLoaded;
    }

    /// <summary>
    /// The second ad network is not there at all.
    /// </summary>
    public bool IsUnityRewardedVideoReady() {
        return false;
    }

    public void ShowRewardedAd() {
        if (!rewardedAdLoaded) {
            Debug.Log("No rewarded ad loaded");
            return;
        }

        rewardedAdLoaded = false;
        Debug.Log("Rewarded ad watched");
        ApplicationEvents.OnVideoAdRewardPlayer();
    }
}
