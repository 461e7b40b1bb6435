/*
 * Fills the game over screen in Start with the last and best survival scores, a singular or plural
 * day label for each, and the stored screenshot when SharingManager has one. Screen, run from the
 * inspector context menu, captures a new screenshot and shows it half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills GameOver canvas with values from SaveData
/// </summary>
public class GameOverScore : MonoBehaviour
{
    // Mobile
    [SerializeField, Header("Mobile")]
    private TextMeshProUGUI daysScoreMobile;

    [SerializeField]
    private TextMeshProUGUI daysBestMobile;

    [SerializeField]
    private TextMeshProUGUI scoreMeshMobile;

    [SerializeField]
    private TextMeshProUGUI bestScoreMeshMobile;

    [SerializeField]
    private Image gameScreenshot;

    [ContextMenu("screen")]
    public void Screen()
    {
        // Started by name, so the same string can stop it.
        StartCoroutine("CaptureRoutine");
    }

    private IEnumerator CaptureRoutine()
    {
        SharingManager.Instance.CaptureScreenByReadPixels();
        // Waits half a second of scaled time before reading the sprite; a null result leaves the
        // current screenshot in place.
        yield return new WaitForSeconds(.5f);
        Sprite gameScreen = SharingManager.Instance.GetScreenSprite();

        if (gameScreen != null)
        {
            gameScreenshot.sprite = gameScreen;
        }
    }

    private void Start()
    {
        int score = SaveManager.Instance.LoadLastSurvival();
        int bestScore = SaveManager.Instance.LoadBestSurvival();

        Sprite gameScreen = SharingManager.Instance.GetScreenSprite();

        if (gameScreen != null)
        {
            gameScreenshot.sprite = gameScreen;
        }

        scoreMeshMobile.text = score.ToString();
        bestScoreMeshMobile.text = bestScore.ToString();

        // Any score other than exactly 1, including 0, uses the plural label: 0 shows days, and 1
        // shows oneDay.
        if (score != 1)
        {
            daysScoreMobile.text = I2.Loc.ScriptLocalization.Cutscenes.days;
        }
        else
        {
            daysScoreMobile.text = I2.Loc.ScriptLocalization.Cutscenes.oneDay;
        }

        if (bestScore != 1)
        {
            daysBestMobile.text = I2.Loc.ScriptLocalization.Cutscenes.days;
        }
        else
        {
            daysBestMobile.text = I2.Loc.ScriptLocalization.Cutscenes.oneDay;
        }
    }
}
