/*
 * Switches the furnace between burning and broken animation and loop sound in response to
 * OnFurnaceNotWorking, freezes its animator during a game pause, and polls average shelter heat
 * every 1.5 seconds to raise or clear a cold-shelter notification. isBurning and
 * warningShowInvoked make both reactions fire only when state changes.
 */
using System.Collections;
using UnityEngine;

public class Furnace : MonoBehaviour
{
    private Animator furnaceAnim;
    private bool isBurning;
    private float tempAnimSpeed;

    /// <summary>
    /// True while the cold notification is shown, so each crossing of the threshold sends one show
    /// or hide.
    /// </summary>
    private bool warningShowInvoked;

    private void Awake()
    {
        furnaceAnim = GetComponent<Animator>();

        ApplicationEvents.OnFurnaceNotWorking += HandleFurnaceState;
        ApplicationEvents.OnGamePause += PauseAnim;
    }


    private void Start()
    {
        StartCoroutine("CheckAvarageShelterTemperature");
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnGamePause -= PauseAnim;
        ApplicationEvents.OnFurnaceNotWorking -= HandleFurnaceState;
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_furnace);
        }

        StopAllCoroutines();
    }

    private IEnumerator CheckAvarageShelterTemperature()
    {
        while (true)
        {
            // Below 0.45 shows the warning once, e.g. heat 0.4 shows it and a later 0.5 hides it.
            if (GameManager.AvarageShelterHeat < 0.45f && !warningShowInvoked)
            {
                warningShowInvoked = true;
                ApplicationEvents.OnNotification(NotificationManager.Type.ColdShelter, true);
            }

            if (GameManager.AvarageShelterHeat >= 0.45f && warningShowInvoked)
            {
                warningShowInvoked = false;
                ApplicationEvents.OnNotification(NotificationManager.Type.ColdShelter, false);
            }

            yield return new WaitForSeconds(1.5f);
        }
    }


    private void PauseAnim(bool pause)
    {
        if (pause)
        {
            // Stores the speed so unpausing restores it.
            tempAnimSpeed = furnaceAnim.speed;
            furnaceAnim.speed = 0;
        }
        else
        {
            furnaceAnim.speed = tempAnimSpeed;
        }
    }

    private void HandleFurnaceState(bool notWorking)
    {
        if (notWorking)
        {
            // isBurning starts false, so the first working report plays the fire animation and
            // sound.
            if (isBurning)
            {
                isBurning = false;
                furnaceAnim.Play("furnaceBroken");
                AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_furnace);
            }
        }
        else
        {
            if (!isBurning)
            {
                isBurning = true;
                furnaceAnim.Play("fire");

                // Unlocked each time the furnace starts burning.
                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.firestarter);
                AudioManager.Instance.PlaySimpleLoop(AudioManager.Instance.game_furnace);
            }
        }
    }
}
