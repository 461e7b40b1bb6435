/*
 * Moves the player's BodyTemp once per tick. Inside any heat zone it heads toward
 * GameManager.AvarageShelterHeat, and outside toward 0 at a rate scaled by the outside
 * temperature. Trigger callbacks keep myHeatZone as the overlapping "heatZone" objects. Leaving a
 * "mine" trigger lifts BodyTemp to at least 0.6. The routine ends once the player is dead and is
 * not restarted here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TemperatureLevelController : MonoBehaviour
{
    /// <summary>
    /// Heat zones the player overlaps now; any entry counts as sheltered.
    /// </summary>
    public List<GameObject> myHeatZone = new List<GameObject>();

    private Player m_player;

    private bool pause;
    private float symmetryMultip;

    private Player Player
    {
        get
        {
            if (m_player == null)
            {
                m_player = gameObject.GetComponent<Player>();
            }

            return m_player;
        }
    }

    private void Awake()
    {
        ApplicationEvents.OnGamePause += HandlePause;
    }

    // Use this for initialization
    private void Start()
    {
        StartCoroutine("DecreaseTemperatureLevelRoutine");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("heatZone"))
        {
            // Ignores repeat enters from the same zone object.
            if (myHeatZone.Contains(other.gameObject) == false)
            {
                myHeatZone.Add(other.gameObject);
                Debug.Log("trigger enter " + other.gameObject.name);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("heatZone"))
        {
            if (myHeatZone.Contains(other.gameObject) == true)
            {
                myHeatZone.Remove(other.gameObject);
            }
        }
        if (other.gameObject.CompareTag("mine"))
        {
            // Leaving a mine sets a floor of 0.6; higher temperatures are left as they are.
            if (Player.BodyTemp < 0.6f)
            {
                Player.BodyTemp = 0.6f;
            }
        }
    }

    private IEnumerator DecreaseTemperatureLevelRoutine()
    {
        while (Player.isDead == false)
        {
            if (pause == true)
            {
                // While paused, waits three frames before checking the pause flag again.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
            else
            {
                // One tick per game minute; with fast forward at 2 the wait is 0.5 s, so the step
                // size below is the same at every speed.
                yield return new WaitForSeconds(1f / GameManager.FastForwardSpeed);

                if (myHeatZone.Count > 0)
                {
                    // Computes the normal step first. If it warms the player, warming is redone at
                    // 50 times the rate, and cooling toward a lower shelter heat keeps the normal
                    // rate. MoveTowards never overshoots the shelter value.
                    float temp = Mathf.MoveTowards(Player.BodyTemp, GameManager.AvarageShelterHeat, GamePlayerSettings.GetColdSpeed * Time.deltaTime * GameManager.GameSpeed);
                    if (temp > Player.BodyTemp)
                    {
                        Player.BodyTemp = Mathf.MoveTowards(Player.BodyTemp, GameManager.AvarageShelterHeat, GamePlayerSettings.GetColdSpeed * 50f * Time.deltaTime * GameManager.GameSpeed);
                    }
                    else
                    {
                        Player.BodyTemp = temp;
                    }
                }
                else
                {
                    // The rate scales with |CurrentTemperature|/100 times 3: at -20 that is 0.6
                    // times the cold speed, and at 0 the temperature does not change.
                    Player.BodyTemp = Mathf.MoveTowards(Player.BodyTemp, 0, GetOutsideTempFactor() * GamePlayerSettings.GetColdSpeed * 3.0f * Time.deltaTime * GameManager.GameSpeed);
                }
            }
        }
    }

    private float GetOutsideTempFactor()
    {
        return Mathf.Abs(GameManager.WeatherStation.CurrentTemperature) / 100f;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnGamePause -= HandlePause;
    }

    private void HandlePause(bool pause)
    {
        this.pause = pause;
    }
}
