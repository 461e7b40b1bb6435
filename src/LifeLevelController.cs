/*
 * Drains the Player's RestLevel in a coroutine until death, at the rate from LifeDecreaseFactor,
 * and kills the player at 0. In the same pass it moves SymmetryLevel toward 1 while rest or food
 * is at or below 0.5, and toward 0 otherwise. Each crossing between these states raises OnFeelBad
 * once. Draining stops while healing during an action or while the game is paused. Leaving a
 * "mine" trigger raises RestLevel to at least 0.6.
 */
using System.Collections;
using UnityEngine;

public class LifeLevelController : MonoBehaviour
{
    private Player m_player;
    private Player Player
    {
        get
        {
            if (m_player == null)
            {
                m_player = base.gameObject.GetComponent<Player>();
            }
            return m_player;
        }
    }

    private bool pause = false;
    /// <summary>
    /// The state last reported through OnFeelBad, so the event fires only when the state changes.
    /// </summary>
    private bool feelsBad;

    private void Awake()
    {
        ApplicationEvents.OnGamePause += HandlePause;
    }

    private void Start()
    {
        StartCoroutine("DecreaseLifeLevelRoutine");       
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Only raises the level: a RestLevel above 0.6 is left as it is.
        if (other.gameObject.CompareTag("mine") && Player.RestLevel < 0.6)
        {
            Player.RestLevel = 0.6f;
        }
    }

    IEnumerator DecreaseLifeLevelRoutine()
    {
        while (!Player.isDead)
        {
            // && binds before ||: this means healing while doing an action, or paused.
            if(Player.isHealing && Player.doingAction || pause)
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
            else
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                Player.RestLevel = Mathf.MoveTowards(Player.RestLevel, 0f, LifeDecreaseFactor() * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed);

                // Either level at or below 0.5 counts as bad; for example, RestLevel 0.8 with
                // EatLevel 0.4 is bad.
                if (Player.RestLevel <= 0.5f || Player.EatLevel <= 0.5f)
                {
                    // Falling to the bad level is told once, and so is the recovery below.
                    if (!feelsBad)
                    {
                        feelsBad = true;
                        ApplicationEvents.OnFeelBad(Player, true);
                    }
                    Player.SymmetryLevel = Mathf.MoveTowards(Player.SymmetryLevel, 1f, GamePlayerSettings.GetSymmetrySpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed);
                }
                else
                {
                    if (feelsBad)
                    {
                        feelsBad = false;
                        ApplicationEvents.OnFeelBad(Player, false);
                    }
                    Player.SymmetryLevel = Mathf.MoveTowards(Player.SymmetryLevel, 0f, GamePlayerSettings.GetSymmetrySpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed);
                }
            }

            // Checked on every pass, paused ones included.
            if (Player.RestLevel <= 0f)
            {
                Player.Die();
            }
        }
    }

    /// <summary>
    /// Mathf.Clamp(value, min, max): (1 − BodyTemp) scales the tired rate, held between 30% of
    /// SymmetryMultiplier × GetTiredSpeed and 0.007. Example: with a product of 0.01, BodyTemp 0.5
    /// gives 0.005, which is inside [0.003, 0.007]. BodyTemp 0.9 gives 0.001, which is raised to
    /// 0.003.
    /// </summary>
    private float LifeDecreaseFactor()
    {
        return Mathf.Clamp(Player.SymmetryMultiplier * GamePlayerSettings.GetTiredSpeed * (1f - Player.BodyTemp),
                           Player.SymmetryMultiplier * GamePlayerSettings.GetTiredSpeed * 0.3f,
                           0.007f);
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
