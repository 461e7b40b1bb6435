/*
 * Shows a tutorial popup for a given step and raises the pause-menu flag while it is active.
 * ShowPopup stores the step before activating the object, so OnEnable can choose whether
 * navigation controls appear. Disabling clears the flag. Start recenters and hides the popup.
 */
using MagneticScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour
{
    private TutorialManager.Step currentStep;
    public MagneticScrollRect magneticScroll;
    [SerializeField] private GameObject buttonLeft;
    [SerializeField] private GameObject buttonRight;
    [SerializeField] private GameObject indexTable;
    
    private void Start()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        HidePopup();
    }

    private void OnEnable()
    {
        GameManager.IsPauseMenuActive = true;

        // These five steps hide the left and right buttons and the index table, and any other step
        // shows them.
        switch (currentStep)
        {
            case TutorialManager.Step.BadCondition:
            case TutorialManager.Step.PowerplantBroken:
            case TutorialManager.Step.ObjectBroken:
            case TutorialManager.Step.Upgrade:
            case TutorialManager.Step.ColdInside:
                buttonLeft.SetActive(false);
                buttonRight.SetActive(false);
                indexTable.SetActive(false);
                break;
            default:
                buttonLeft.SetActive(true);
                buttonRight.SetActive(true);
                indexTable.SetActive(true);
                break;
        }
    }

    private void OnDisable()
    {
        GameManager.IsPauseMenuActive = false;
    }

    public void ShowPopup(TutorialManager.Step step)
    {
        // This must be set before SetActive, because SetActive(true) triggers OnEnable, which
        // reads it.
        currentStep = step;
        gameObject.SetActive(true);
    }

    public void OnTutorialCloseClicked()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        magneticScroll.viewport.gameObject.SetActive(false);
        HidePopup();

        // This check runs after HidePopup, so OnDisable has already cleared IsPauseMenuActive. A
        // game speed of zero then leads to a call to PauseGame.
        if (GameManager.GameSpeed == 0f)
        {
            GameUiView.Instance.PauseGame();
        }
    }

    public void HidePopup()
    {
        gameObject.SetActive(false);
    }
}
