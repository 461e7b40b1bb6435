/*
 * A world-space popup over the electro container shows its stored amount, its capacity and any
 * upgrade in progress, and offers an upgrade button while CurrentLevel is below maxLevel. Three
 * hover flags, set from the container sprite, the canvas and the action button, keep it open, and
 * Update hides it once all three are false. Entering the sprite while zoomed in activates it and
 * calls RefreshButton, which shows the plain icon and then the cost a second later. The global
 * events OnWorldSpaceCanvasUpdate and OnZoomOut trigger refreshing and hiding. HandleButtonPress
 * compares the container's own ResourcesCount with the cost for the current level before calling
 * Upgrade.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class ElectroWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas
{
#pragma warning disable 0649
    /// <summary>
    /// Passed to HintPanel.SetNewHintText each time the container is entered.
    /// </summary>
    [SerializeField] string hintLanguageKey;

    /// <summary>
    /// Shown only while an upgrade remains; Start hides it, and Update and ShowButtonType set it
    /// again.
    /// </summary>
    [SerializeField] GameObject buttonSection;
    [SerializeField] Image actionImage;
    /// <summary>
    /// The idle icon of the action button; actionCostOk or actionCostLow replaces it while the cost
    /// is shown, depending on whether ResourcesCount covers the cost.
    /// </summary>
    [SerializeField, Space(10)] Sprite upgradeSprite;
    [SerializeField] Sprite actionCostOk;
    [SerializeField] Sprite actionCostLow;

    /// <summary>
    /// Filled with upgradeProgress while an upgrade runs, and 0 otherwise.
    /// </summary>
    [SerializeField, Space(10)] Image actionProgress;
    [SerializeField] Image currentResourcsProgress;
    /// <summary>
    /// Shows the current capacity, or the next level's capacity while the cost is shown.
    /// </summary>
    [SerializeField] Image maxCapacityProgress;

    [SerializeField, Space(10)] TextMeshProUGUI actionCostMesh;
    [SerializeField] TextMeshProUGUI resourcesCountMesh;

    [SerializeField, Space] Selectable firstToSelect;
#pragma warning restore 0649

    private Canvas canvas;
    Button m_Button;
    /// <summary>
    /// Taken from GameManager in Awake; every display and cost check reads this container.
    /// </summary>
    ElectroResourcesContainer electroContainer;
    /// <summary>
    /// Always false here, so this popup has no repair state.
    /// </summary>
    public override bool IsBroken
    {
        get
        { return false; }
    }
    private void Awake()
    {
        // A world-space canvas needs an event camera to receive UI raycasts.
        GetComponent<Canvas>().worldCamera = Camera.main;
        // The parent SpriteSelector's transform; EnterContainer moves it forward in z while the
        // popup is open, and HideCanvas puts it back at zero.
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;

        electroContainer = GameManager.ElectroContainer;

        // Subscribed in Awake, not OnEnable, so the handlers stay attached while HideCanvas keeps
        // the object inactive; that is why RefreshButton checks activeSelf. OnDestroy removes
        // them.
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;
        // The true argument includes inactive children, so the button is found even while
        // buttonSection is hidden.
        m_Button = GetComponentInChildren<Button>(true);

    }
    private void Start()
    {
        buttonSection.SetActive(false);
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    void Update()
    {
        // HideCanvas deactivates the object, so later frames skip Update; the rest of this frame
        // still refreshes the display.
        if (!mouseOnCanvas && !mouseOnContainer && !mouseOnActionButton)
        {
            HideCanvas();
        }


        // A level above maxLevel matches neither branch and leaves the section as it was.
        if (electroContainer.CurrentLevel == electroContainer.maxLevel)
        {
            buttonSection.SetActive(false);
        }
        else if (electroContainer.CurrentLevel < electroContainer.maxLevel)
        {
            buttonSection.SetActive(true);
        }

        if (electroContainer.isUpgrading)
        {
            // Image.fillAmount is clamped to 0..1.
            actionProgress.fillAmount = electroContainer.upgradeProgress;
        }
        else
        {
            actionProgress.fillAmount = 0;
        }

        // Formats the count against the capacity of the current level.
        resourcesCountMesh.text = string.Format(GameUiView.RESOURCES_FORMAT, electroContainer.ResourcesCount, electroContainer.MaxCapacityOnCurrentLevel);
        currentResourcsProgress.fillAmount = electroContainer.GetCurrentResourcesProgress();
    }

    /// <summary>
    /// At maxLevel this does nothing and leaves hiding the section to Update.
    /// </summary>
    private void ShowButtonType()
    {
        if (electroContainer.CurrentLevel < electroContainer.maxLevel)
        {
            actionImage.sprite = upgradeSprite;
            buttonSection.SetActive(true);
        }
    }

    #region ISelectableSprite
    void ISelectableSprite.ElementEnterSprite(bool enter)
    {
        EnterContainer(enter);
    }

    /// <summary>
    /// A click counts as entering, so it opens the popup the same way a hover does.
    /// </summary>
    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer(true);
    }

    private void EnterContainer(bool enter)
    {
        // Ignored unless the camera is zoomed in. On leave only the flag is cleared, and Update
        // hides the popup once the canvas and button flags are also false.
        if (GameCamera.Instance.IsZoomIn)
        {
            mouseOnContainer = enter;
            if (enter)
            {
                HintPanel.Instance.SetNewHintText(hintLanguageKey);
                // The instance ID pairs this with the false call that HideCanvas sends.
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());
                mouseTrigger.localPosition = new UnityEngine.Vector3(0, 0, -0.1f);
                this.gameObject.SetActive(true);
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);
                // Runs after SetActive(true), so activeSelf is true and the delayed cost can
                // start.
                RefreshButton();
            }
        }
    }
    #endregion

    #region ISelectableCanvas
    void ISelectableCanvas.ElementEnterCanvas(bool enter)
    {
        mouseOnCanvas = enter;
    }
    #endregion

    #region ISelectableActionButton
    void ISelectableActionButton.ElementEnterButton(bool enter)
    {
        mouseOnActionButton = enter;
        ShowActionCost(enter);
    }
    #endregion

    #region ButtonCost 
    /// <summary>
    /// The cost is indexed by CurrentLevel. For example, with costs [10, 25, 60] and CurrentLevel 1
    /// the cost is 25: 30 resources give the ok sprite and white text, and 20 give the low sprite
    /// and red text.
    /// </summary>
    private void ShowActionCost(bool show)
    {
        if (show)
        {
            HintPanel.Instance.SetUpgradeHintText();
            maxCapacityProgress.fillAmount = electroContainer.GetNextLevelCapacityProgress();

            if (electroContainer.ResourcesCount >= electroContainer.nextUpgradeElectroCost[electroContainer.CurrentLevel])
            {
                actionImage.sprite = actionCostOk;
                actionCostMesh.color = ColorSettings.ColorWhite;
            }
            else
            {
                actionImage.sprite = actionCostLow;
                actionCostMesh.color = ColorSettings.ColorRed;
            }
            actionCostMesh.text = electroContainer.nextUpgradeElectroCost[electroContainer.CurrentLevel].ToString();

            actionCostMesh.enabled = true;
        }
        else
        {
            // Restores the previous hint, the idle icon and the current-capacity fill, and hides
            // the cost text.
            HintPanel.Instance.SetOldHintText();

            actionImage.sprite = upgradeSprite;
            actionCostMesh.enabled = false;
            maxCapacityProgress.fillAmount = electroContainer.GetCurrentCapacityProgress();
        }
    }
    #endregion

    #region ButtonController
    public void HandleButtonPress()
    {
        // Presses during a running upgrade only play the wrong sound.
        if (electroContainer.isUpgrading)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
            return;
        }

        // Checks the same cost entry that ShowActionCost displays.
        if (electroContainer.ResourcesCount >= electroContainer.nextUpgradeElectroCost[electroContainer.CurrentLevel])
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            electroContainer.Upgrade();
        }
        else
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
        }
    }
    #endregion

    #region Canvas display control
    public void HideCanvas()
    {
        // Clears all three hover flags so the popup does not reopen until a new enter.
        // Deactivating the GameObject also stops any running ShowCostRoutine.
        ApplicationEvents.OnHintHover.Invoke(false, GetInstanceID());
        mouseTrigger.localPosition = UnityEngine.Vector3.zero;
        mouseOnContainer = false;
        mouseOnCanvas = false;
        mouseOnActionButton = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the plain upgrade sprite first, then the cost after one second, dropping a pending one.
    /// StartCoroutine fails on an inactive GameObject, so the coroutine starts only while the popup
    /// is shown, and only below maxLevel, where there is an upgrade to cost.
    /// </summary>
    private void RefreshButton()
    {
        // Resetting to the idle state first removes a cost that has gone stale, for example after
        // an upgrade, until the routine shows the current one.
        ShowActionCost(false);
        ShowButtonType();
        StopCoroutine("ShowCostRoutine");
        if (gameObject.activeSelf && electroContainer.CurrentLevel < electroContainer.maxLevel)
        {
            StartCoroutine("ShowCostRoutine");
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time. The method is started and stopped by its name as a
    /// string, so that name must match.
    /// </summary>
    IEnumerator ShowCostRoutine()
    {
        yield return new WaitForSeconds(1);
        ShowActionCost(true);
    }
    #endregion

    private void NotifyNoEnergy(bool notWorking)
    {
    }

    /// <summary>
    /// Gamepad focus goes to the upgrade button only while no upgrade runs and an upgrade remains;
    /// otherwise the method returns false and selects nothing.
    /// </summary>
    public override bool SetFocus()
    {
        if (electroContainer.isUpgrading)
        {
            return false;
        }
        if (electroContainer.CurrentLevel < electroContainer.maxLevel)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_Button.gameObject);
            return true;
        }
        return false;
    }
}
