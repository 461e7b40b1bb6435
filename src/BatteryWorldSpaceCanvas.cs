/*
 * Shows the battery container's upgrade panel when the zoomed-in camera hovers over or clicks its
 * sprite. Update hides the panel once the pointer is on none of the sprite, the canvas or the
 * action button. Every frame, Update copies the container's level, upgrade progress, hours left
 * and fill onto the panel. RefreshButton runs on entry and on the world-space-canvas-update event:
 * it resets the action section, and one second later it shows the next upgrade cost, read from
 * nextUpgradeElectroCost at the current level. HandleButtonPress starts an upgrade only when no
 * upgrade is running and the electro count covers that cost.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Battery container canvas upgrade ui and display
/// </summary>
public class BatteryWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas
{
    [SerializeField]
    private string hintLanguageKey;

    [SerializeField]
    private GameObject buttonSection;

    [SerializeField]
    private Image actionImage;
    [SerializeField, Space(10f)]
    private Sprite upgradeSprite;

    [SerializeField]
    private Sprite actionCostOk;
    [SerializeField]
    private Sprite actionCostLow;

    [SerializeField, Space(10f)]
    private Image actionProgress;
    [SerializeField]
    private Image currentResourcsProgress;
    [SerializeField]
    private Image maxCapacityProgress;

    [SerializeField, Space(10f)]
    private TextMeshProUGUI actionCostMesh;
    [SerializeField]
    private TextMeshProUGUI resourcesCountMesh;

    private Button m_Button;
    private Canvas canvas;

    private BatteryResourcesContainer batteryContainer;
    private ElectroResourcesContainer electroContainer;

    public override bool IsBroken { get { return false; } }

    private void Awake()
    {
        // mouseTrigger must be set here because HideCanvas and EnterContainer move it along z; it
        // is the transform of the nearest parent SpriteSelector.
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;
        GetComponent<Canvas>().worldCamera = Camera.main;

        batteryContainer = GameManager.BatteryContainer;
        electroContainer = GameManager.ElectroContainer;

        // These subscriptions are removed in OnDestroy, so the events stop calling a destroyed
        // canvas.
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;

        m_Button = GetComponentInChildren<Button>();
    }

    private void Start()
    {
        // Starts with the button hidden and an empty resource ring; Update sets both from the
        // container state on the following frames.
        buttonSection.SetActive(false);
        currentResourcsProgress.fillAmount = 0f;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    // Most of the UI updates are called in Update method, but it could also get invoked by an event if needed with moderate desing refactoring
    private void Update()
    {
        // The canvas hides only when all three flags are false, so it stays open while the pointer
        // is on the sprite, the canvas or the button. Update still runs the rest of its steps
        // after HideCanvas in the same frame.
        if (!mouseOnCanvas && !mouseOnContainer && !mouseOnActionButton)
        {
            HideCanvas();
        }

        //show upgrade button
        if (batteryContainer.CurrentLevel == batteryContainer.maxLevel || !GameManager.BatteryContainer.IsUnlocked)
        {
            buttonSection.SetActive(false);
        }
        else if (batteryContainer.CurrentLevel < batteryContainer.maxLevel)
        {
            // Below maxLevel on an unlocked container the upgrade section is shown; at maxLevel or
            // while locked it stays hidden.
            buttonSection.SetActive(true);
        }

        if (batteryContainer.isUpgrading)
        {
            // upgradeProgress is used directly as the ring's fill fraction.
            actionProgress.fillAmount = batteryContainer.upgradeProgress;
        }
        else
        {
            actionProgress.fillAmount = 0f;
        }

        //resources amount and progress circle
        resourcesCountMesh.text = string.Format(GameUiView.RESOURCES_HOUR_FORMAT, batteryContainer.GetTimeLeftInHours());

        // A locked container shows an empty ring rather than its stored progress.
        if (GameManager.BatteryContainer.IsUnlocked)
        {
            currentResourcsProgress.fillAmount = batteryContainer.GetCurrentResourcesProgress();
        }
        else
        {
            currentResourcsProgress.fillAmount = 0f;
        }
    }

    // Show upgrade button if container activated and upgrades available
    private void ShowButtonType()
    {
        // Sets the upgrade sprite as well as showing the section, so a cost sprite left by
        // ShowActionCost is replaced. The section is never hidden here; Update does that.
        if (batteryContainer.CurrentLevel < batteryContainer.maxLevel && 
            batteryContainer.IsUnlocked)
        {
            actionImage.sprite = upgradeSprite;
            buttonSection.SetActive(true);
        }
    }

    void ISelectableSprite.ElementEnterSprite(bool enter)
    {
        EnterContainer(enter);
    }

    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer(true);
    }

    /// <summary>
    /// Acts only while the camera is zoomed in; otherwise a hover or click leaves mouseOnContainer
    /// unchanged and the canvas does not open.
    /// </summary>
    private void EnterContainer(bool enter)
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            mouseOnContainer = enter;
            if (enter)
            {
                // Pushes the trigger to z -0.1 while the canvas is open; HideCanvas sets it back
                // to 0.
                mouseTrigger.localPosition = new Vector3(mouseTrigger.localPosition.x, mouseTrigger.localPosition.y, -0.1f);

                HintPanel.Instance.SetNewHintText(hintLanguageKey);
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);

                // The object is activated before RefreshButton so that its activeSelf check passes
                // and the delayed cost coroutine can start.
                gameObject.SetActive(true);

                // display upgrade button
                RefreshButton();
            }
        }
    }

    void ISelectableActionButton.ElementEnterButton(bool enter)
    {
        // Entering the button shows the cost at once; leaving restores the upgrade sprite and the
        // current-capacity ring.
        mouseOnActionButton = enter;
        ShowActionCost(enter);
    }

    // In action section display new capacity and upgrade costs
    private void ShowActionCost(bool show)
    {
        if (show)
        {
            HintPanel.Instance.SetUpgradeHintText();

            // While the button is hovered, maxCapacityProgress previews the capacity of the next
            // level.
            maxCapacityProgress.fillAmount = batteryContainer.GetNextLevelCapacityProgress();

            // The cost array is indexed by CurrentLevel, so at level 2 the price checked and shown
            // is nextUpgradeElectroCost[2]. An equal count is enough: with a cost of 20 and 20
            // electro, the OK sprite and white text are shown.
            if (electroContainer.ResourcesCount >= batteryContainer.nextUpgradeElectroCost[batteryContainer.CurrentLevel])
            {
                actionImage.sprite = actionCostOk;
                actionCostMesh.color = ColorSettings.ColorWhite;
            }
            else
            {
                actionImage.sprite = actionCostLow;
                actionCostMesh.color = ColorSettings.ColorRed;
            }
            actionCostMesh.text = batteryContainer.nextUpgradeElectroCost[batteryContainer.CurrentLevel].ToString();
            actionCostMesh.enabled = true;
        }
        else
        {
            // SetOldHintText on leaving pairs with SetUpgradeHintText on entering.
            HintPanel.Instance.SetOldHintText();
            actionImage.sprite = upgradeSprite;
            actionCostMesh.enabled = false;

            if (GameManager.BatteryContainer.IsUnlocked)
            {
                maxCapacityProgress.fillAmount = batteryContainer.GetCurrentCapacityProgress();
            }
            else
            {
                maxCapacityProgress.fillAmount = 0f;
            }
        }
    }

    public void HandleButtonPress()
    {
        // While an upgrade is running, further presses only play the wrong-button sound.
        if (batteryContainer.isUpgrading)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
            return;
        }

        // Uses the same test as the cost display, count >= nextUpgradeElectroCost[CurrentLevel].
        // Only then does Upgrade run; otherwise the wrong-button sound plays.
        if (electroContainer.ResourcesCount >= batteryContainer.nextUpgradeElectroCost[batteryContainer.CurrentLevel])
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            batteryContainer.Upgrade();
        }
        else
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
        }
    }

    private void RefreshButton()
    {
        // ShowButtonType runs before ShowActionCost(false), so the section is shown first and then
        // reset to the upgrade sprite with the cost text hidden.
        ShowButtonType();
        ShowActionCost(false);
        // A pending delayed cost display is dropped, so only the latest refresh shows the cost.
        StopCoroutine("ShowCostRoutine");
        // StartCoroutine fails on an inactive object, so the delayed cost display is only started
        // when visible, and only below maxLevel, where there is an upgrade to cost.
        if (gameObject.activeSelf && !batteryContainer.IsOnMaxLevel)
        {
            StartCoroutine("ShowCostRoutine");
        }
    }

    // Display the costs after a small waiting, because of syncro animation with capsules
    private IEnumerator ShowCostRoutine()
    {
        // WaitForSeconds counts scaled game time, so a lower Time.timeScale lengthens this delay.
        yield return new WaitForSeconds(1f);
        ShowActionCost(true);
    }

    private void NotifyNoEnergy(bool notWorking)
    {
    }

    // All new buttons need to set focus. When EventSystem lost focus it forget the current selected button and jumps to the first
    public override bool SetFocus()
    {
        // Focus goes to the child button only when an upgrade is available. Otherwise the base
        // returns false, telling the caller that nothing was selected.
        if (!batteryContainer.IsOnMaxLevel && batteryContainer.IsUnlocked)
        {
            EventSystem.current.SetSelectedGameObject(m_Button.gameObject);
            return true;
        }

        return base.SetFocus();
    }
}
