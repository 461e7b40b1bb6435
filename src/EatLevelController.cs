/*
 * Drains the Player's EatLevel toward 0 in a coroutine that runs until the player is dead, and
 * kills the player when the level reaches 0. Draining is skipped while the game is paused, and
 * while the player is doing an action that is either eating from an unbroken food container or
 * healing.
 */
using System.Collections;
using UnityEngine;

public class EatLevelController : MonoBehaviour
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

    private void Awake()
    {
        ApplicationEvents.OnGamePause += HandlePause;
    }

    private void Start()
    {
        StartCoroutine("DecreaseEatLevelRoutine");       
    }

    IEnumerator DecreaseEatLevelRoutine()
    {
        while (!Player.isDead)
        {
            // && binds tighter than ||, so this reads: ((eating and container intact) or healing)
            // and doingAction, or paused.
            if ((Player.CurrentAction == global::Player.Action.Eat && !GameManager.FoodContainer.IsBroken || Player.isHealing) && Player.doingAction || pause)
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

                // MoveTowards never passes 0, so the level lands exactly on 0 and the check below
                // catches it.
                Player.EatLevel = Mathf.MoveTowards(Player.EatLevel, 0f, GamePlayerSettings.GetHungrySpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed);
            }

            // Checked on every pass, paused ones included.
            if (Player.EatLevel <= 0f)
            {
                Player.Die();
            }
        }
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
