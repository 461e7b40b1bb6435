/*
 * Drives the monolith story sequence. Four story events raise the monolith to 25, 50, 75 and 100
 * percent of its range, moving the weather station with it while the camera quakes and sounds
 * play. The last of these also slides the cover off, and a fifth event turns on the scanner light.
 * Each rise that runs to completion then calls BreakManager.Instance.BreakRandom(true). The rise
 * percent and the light, cover and eye flags are saved on OnSave and restored in Start, which
 * places everything directly without animating. Pausing freezes the scanner animation and the
 * quake sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonolithGame : MonoBehaviour
{
    [SerializeField]
    private GameObject monolithObject;

    /// <summary>
    /// Monolith local Y at rise percent 0; the maximum field gives percent 1, and positions in
    /// between are lerped linearly.
    /// </summary>
    [SerializeField]
    private float minMonolithPosY;

    [SerializeField]
    private float maxMonolithPosY;

    private Vector3 monolithPos;

    [SerializeField]
    private GameObject monolithCoverObject;

    [SerializeField]
    private Vector3 coverPosStart;

    [SerializeField]
    private Vector3 coverPosEnd;

    [SerializeField]
    private GameObject scannerLight;

    [SerializeField]
    private Animator scannerLightAnim;

    [SerializeField]
    private GameObject weatherStationObject;

    [SerializeField]
    private float minWeatherStationPosY;

    [SerializeField]
    private float maxWeatherStationPosY;
    
    /// <summary>
    /// Top of the weather station's travel; both the rise routine and the start placement lerp up
    /// to this value.
    /// </summary>
    [SerializeField]
    private float maxWeatherStationPosYMobile;

    private Vector3 weatherStationPos;

    /// <summary>
    /// Fraction of the monolith's travel, from 0 to 1, set in steps of 0.25 by the story events.
    /// </summary>
    private float monolithRisePercent;

    private bool lightActive;
    /// <summary>
    /// True while the cover sits at its start position or is sliding away.
    /// </summary>
    public bool coverVisible;
    private bool eyeVisible;

    private static MonolithGame s_Instance;

    public static MonolithGame Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<MonolithGame>();
            }
            return s_Instance;
        }
    }

    private void Awake()
    {
        // Positions are cached so that later moves change only y and keep the scene's x and z.
        monolithPos = monolithObject.transform.localPosition;
        weatherStationPos = weatherStationObject.transform.localPosition;
        ApplicationEvents.OnStoryEvent += HandleMonolithEvent;
        ApplicationEvents.OnGamePause += HandlePause;
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start()
    {
        // All four values are loaded before the placement calls below read them.
        monolithRisePercent = SaveManager.Instance.SaveData.gameData.Monolith.risePercent;
        lightActive = SaveManager.Instance.SaveData.gameData.Monolith.lightActive;
        coverVisible = SaveManager.Instance.SaveData.gameData.Monolith.coverVisible;
        eyeVisible = SaveManager.Instance.SaveData.gameData.Monolith.eyeVisible;

        SetMonolithPositionOnStart();
        SetWeatherStationPositionOnStart();
        SetLightOnStart();
        SetCoverPositionOnStart();
    }

    private void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.Monolith.risePercent = monolithRisePercent;
        SaveManager.Instance.SaveData.gameData.Monolith.lightActive = lightActive;
        SaveManager.Instance.SaveData.gameData.Monolith.coverVisible = coverVisible;
        SaveManager.Instance.SaveData.gameData.Monolith.eyeVisible = eyeVisible;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnStoryEvent -= HandleMonolithEvent;
        ApplicationEvents.OnGamePause -= HandlePause;
        ApplicationEvents.OnSave -= HandleSaveData;

        // Skipped when AudioManager.Instance is null.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.StopPlay(AudioManager.Instance.game_monolith1);
            AudioManager.Instance.StopPlay(AudioManager.Instance.game_monolith2);
            AudioManager.Instance.StopPlay(AudioManager.Instance.game_monolith3);
            AudioManager.Instance.StopPlay(AudioManager.Instance.game_monolithquake);
            AudioManager.Instance.StopPlay(AudioManager.Instance.game_earthquake);

            // Every voice line in game_hoshin is stopped, not only the four that the rise events
            // play.
            for (int i = 0; i < AudioManager.Instance.game_hoshin.Length; i++)
            {
                AudioManager.Instance.StopPlay(AudioManager.Instance.game_hoshin[i]);
            }
        }
    }

    private void HandlePause(bool pause)
    {
        if (pause)
        {
            // Pauses the scanner light only if it is active; resuming checks the same condition.
            if (lightActive)
            {
                scannerLightAnim.speed = 0;
            }

            // Quake sounds are paused only while playing; on resume, both are unpaused without a
            // check.
            if (AudioManager.Instance.game_monolithquake.isPlaying)
            {
                AudioManager.Instance.game_monolithquake.Pause();
            }

            if (AudioManager.Instance.game_earthquake.isPlaying)
            {
                AudioManager.Instance.game_earthquake.Pause();
            }
        }
        else
        {
            if (lightActive)
            {
                scannerLightAnim.speed = 1;
            }

            AudioManager.Instance.game_monolithquake.UnPause();
            AudioManager.Instance.game_earthquake.UnPause();

        }
    }

    private void HandleMonolithEvent(StoryEvent.Type storyEvent)
    {
        switch (storyEvent)
        {
            // Each rise step sets the target percent, then restarts the rise routine. The routine
            // moves from the current positions, so a rise cut short by the next event ends at the
            // newer target.
            case StoryEvent.Type.MonolithRise1:
                monolithRisePercent = 0.25f;
                // Stopping the running rise skips its end steps, so an interrupted rise never
                // calls BreakRandom or snaps to its target.
                StopCoroutine("ShowMonolithRoutine");
                StartCoroutine("ShowMonolithRoutine");
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_hoshin[0]);
                break;
            case StoryEvent.Type.MonolithRise2:
                monolithRisePercent = 0.5f;
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_monolith1);
                StopCoroutine("ShowMonolithRoutine");
                StartCoroutine("ShowMonolithRoutine");
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_hoshin[1]);
                break;
            case StoryEvent.Type.MonolithRise3:
                monolithRisePercent = 0.75f;
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_monolith2);
                StopCoroutine("ShowMonolithRoutine");
                StartCoroutine("ShowMonolithRoutine");
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_hoshin[2]);
                break;
            case StoryEvent.Type.MonolithRise4:
                monolithRisePercent = 1;
                // coverVisible is set to true so that a save made while the cover moves restores
                // it to its start position to slide away again. The routine clears it at the end.
                coverVisible = true;
                StopCoroutine("HideCoverRoutine");
                StartCoroutine("HideCoverRoutine");
                StopCoroutine("ShowMonolithRoutine");
                StartCoroutine("ShowMonolithRoutine");
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_hoshin[3]);
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_monolith3);
                break;
            case StoryEvent.Type.MonolithScannerLight:
                ActivateScannerLight();
                break;
        }
    }

    private IEnumerator HideCoverRoutine()
    {
        // The cover moves from coverPosStart to coverPosEnd over LerpDuration, paced like the rise
        // by MonolithRiseSpeed and GameSpeed.
        float time = TimeSettings.LerpDuration;
        float timer = 0;
      
        while (timer < time)
        {
            monolithCoverObject.transform.localPosition = Vector3.Lerp(coverPosStart, coverPosEnd, timer / time);
            timer += TimeSettings.MonolithRiseSpeed * Time.deltaTime * GameManager.GameSpeed;
            yield return new WaitForEndOfFrame();
        }
        monolithCoverObject.transform.localPosition = coverPosEnd;
        coverVisible = false;
    }

    private IEnumerator ShowMonolithRoutine()
    {
        GameCamera.Instance.IsQuake = true;
        AudioManager.Instance.PlayOnce(AudioManager.Instance.game_monolithquake);
        AudioManager.Instance.PlayOnce(AudioManager.Instance.game_earthquake);
        float time = TimeSettings.LerpDuration;
        float timer = 0;

        float startMon = monolithObject.transform.localPosition.y;

        float startWea = weatherStationObject.transform.localPosition.y;
        // Targets come from the rise percent: with min 0, max 8 and percent 0.75, the monolith
        // ends at Y 6.
        float monolithTargetPosY = Mathf.Lerp(minMonolithPosY, maxMonolithPosY, monolithRisePercent);
        float weatherStationTargetPosY = Mathf.Lerp(minWeatherStationPosY, maxWeatherStationPosYMobile, monolithRisePercent);
        // The real-time start is used only for the duration logged below.
        float start = Time.realtimeSinceStartup;
        while (timer < time)
        {
            monolithPos.y = Mathf.Lerp(startMon, monolithTargetPosY, timer / time);
            monolithObject.transform.localPosition = monolithPos;

            weatherStationPos.y = Mathf.Lerp(startWea, weatherStationTargetPosY, timer / time);
            weatherStationObject.transform.localPosition = weatherStationPos;

            // The timer advances by MonolithRiseSpeed times scaled delta time; FastForwardSpeed is
            // not applied.
            timer += TimeSettings.MonolithRiseSpeed * Time.deltaTime * GameManager.GameSpeed;
            yield return new WaitForEndOfFrame();
        }
        
        // Reached only when the rise runs to completion.
        BreakManager.Instance.BreakRandom(true);

        Debug.Log("monolith rise time " + (Time.realtimeSinceStartup - start));
        // The quake ends and positions snap to the exact targets, since the loop stops before
        // timer / time reaches 1.
        GameCamera.Instance.IsQuake = false;
        monolithPos.y = monolithTargetPosY;
        weatherStationPos.y = weatherStationTargetPosY;
        monolithObject.transform.localPosition = monolithPos;
        weatherStationObject.transform.localPosition = weatherStationPos;
    }

    /// <summary>
    /// ContextMenu lets the light be switched on from the inspector; lightActive is set so that
    /// save and pause handling include it.
    /// </summary>
    [ContextMenu("ActivateScannerLight")]
    public void ActivateScannerLight()
    {
        scannerLight.SetActive(true);
        lightActive = true;
    }

    private void SetCoverPositionOnStart()
    {
        // A hidden cover is placed at its end position; a visible one starts at coverPosStart.
        if (coverVisible)
        {
            monolithCoverObject.transform.localPosition = coverPosStart;
            // Saved while the fourth rise slid it away: it slides away again.
            if (monolithRisePercent == 1)
            {
                StartCoroutine("HideCoverRoutine");
            }
        }
        else
        {
            monolithCoverObject.transform.localPosition = coverPosEnd;
        }
    }

    private void SetLightOnStart()
    {
        // Only the object's active state is restored; the animator speed is not touched here.
        if (lightActive)
        {
            scannerLight.SetActive(true);
        }
        else
        {
            scannerLight.SetActive(false);
        }
    }

    private void SetMonolithPositionOnStart()
    {
        // Placement is immediate from the saved percent, with no quake or sound.
        monolithPos.y = Mathf.Lerp(minMonolithPosY, maxMonolithPosY, monolithRisePercent);
        monolithObject.transform.localPosition = monolithPos;
    }

    private void SetWeatherStationPositionOnStart()
    {
        weatherStationPos.y = Mathf.Lerp(minWeatherStationPosY, maxWeatherStationPosYMobile, monolithRisePercent);
        weatherStationObject.transform.localPosition = weatherStationPos;
    }
}
