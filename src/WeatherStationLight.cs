/*
 * Fades this object's sprite alpha to 1 when night is requested and to 0 otherwise, either at once
 * or over TimeSettings.LerpDuration of game-scaled time.
 */
using System.Collections;
using UnityEngine;

public class WeatherStationLight : MonoBehaviour
{
    private SpriteRenderer light;
    private float targetAlfa;
    private Color spriteColor;
    private static WeatherStationLight s_Instance;


    /// <summary>
    /// Found with FindObjectOfType on first access and cached; while no such component exists it
    /// stays null, and each access searches again.
    /// </summary>
    public static WeatherStationLight Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<WeatherStationLight>();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Caches the renderer and its colour in Awake, before any Start can call SetSpriteVisibility.
    /// </summary>
    void Awake ()
	{
        light = GetComponent<SpriteRenderer>();
        spriteColor = light.color;
	}

    public void SetSpriteVisibility(bool isNight, bool instantChange)
    {
        if (isNight == true)
            targetAlfa = 1f;
        else
            targetAlfa = 0f;

        // A new change replaces a fade still running.
        StopCoroutine("SetSpriteVisibilityRoutine");
        if (instantChange == true)
        {
            // spriteColor holds the renderer's own colour, so only its alpha changes.
            spriteColor.a = targetAlfa;
            light.color = spriteColor;
        }
        else
        {
            StartCoroutine("SetSpriteVisibilityRoutine");
        }   
    }

    private IEnumerator SetSpriteVisibilityRoutine()
    {
        float time = TimeSettings.LerpDuration;
        float timer = 0.0f;
        float start = light.color.a;

        // Nothing to fade once the target already equals the starting alpha.
        while (timer <= time && start != targetAlfa)
        {
            spriteColor.a = Mathf.Lerp(start, targetAlfa, timer / time);
            // The fade advances by ChangeDayNightSpeed times game speed and fast forward, so it
            // halts while either speed is zero.
            timer += TimeSettings.ChangeDayNightSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
            light.color = spriteColor;
            yield return new WaitForEndOfFrame();
        }
    }
}
