/*
 * In survival mode, shows a day banner at start and then polls for a day change, showing the
 * banner again when the day moves on; outside survival the object destroys itself. Each banner
 * plays a gong, and on even days it also plays the next hoshin clip in turn.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using I2.Loc;

/// <summary>
/// Checks if a new day started then displays the current day
/// </summary>
public class SurvivalNotification : MonoBehaviour
{
    private static SurvivalNotification s_Instance;

    [SerializeField]
    private TextMeshProUGUI dayMesh;

    private int hoshinIndex;

    public static SurvivalNotification Instance
    {
        get
        {
            if (s_Instance == null)
            {
                // Found in the scene on first access and cached; it stays null if none exists.
                s_Instance = GameObject.FindObjectOfType<SurvivalNotification>();
            }

            return s_Instance;
        }
    }

    private void Start()
    {
        if (SaveManager.Instance.SaveData.gameData.survivalMode)
        {
            NotifyDay();
            StartCoroutine("CheckNextDay");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();

        // The null check skips stopping the audio when no AudioManager is present.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.StopPlay(AudioManager.Instance.game_survivalGong);
            for (int i = 0; i < AudioManager.Instance.game_hoshin.Length; i++)
                AudioManager.Instance.StopPlay(AudioManager.Instance.game_hoshin[i]);
        }
    }

    public void NotifyDay()
    {
        StartCoroutine("NotifyDayRoutine");
    }

    private IEnumerator NotifyDayRoutine()
    {
        dayMesh.transform.parent.gameObject.SetActive(true);
        // The day is shown 1-based: GameManager.Day 0 shows day 1.
        dayMesh.text = ScriptLocalization.Cutscenes.oneDay + " " + (GameManager.Day + 1);

        AudioManager.Instance.PlayOnce(AudioManager.Instance.game_survivalGong);
        // On even days a hoshin clip plays and the index advances, wrapping to 0 after the last
        // clip; with 3 clips the order is 0, 1, 2, 0.
        if (GameManager.Day % 2 == 0)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.game_hoshin[hoshinIndex]);
            hoshinIndex++;
        }

        if (hoshinIndex >= AudioManager.Instance.game_hoshin.Length)
            hoshinIndex = 0;

        yield return new WaitForSeconds(4f);
        dayMesh.transform.parent.gameObject.SetActive(false);
    }

    private IEnumerator CheckNextDay()
    {
        while (true)
        {
            int lastDay = GameManager.Day;
            // The polling interval shrinks with fast-forward, so at speed 2 the day is checked
            // every 2 seconds. Comparing against the day read before the wait catches any change,
            // but several days passing within one wait produce a single banner.
            yield return new WaitForSeconds(4f / GameManager.FastForwardSpeed);

            if (GameManager.Day != lastDay)
            {
                NotifyDay();
            }
        }
    }
}
