/*
 * Runs the world-space pop-up for a heater, offering a repair button paid in electricity while the
 * heater is broken. Update hides the canvas when the pointer is over none of the canvas, the
 * heater sprite or the action button. Otherwise it sets the button section and progress bars from
 * the heater's state each frame. Hovering the action button shows the repair cost, coloured by
 * whether ElectroContainer can pay it, and HandleButtonPress checks for an ongoing repair and the
 * cost before calling heater.Repair. RefreshButton, run on the refresh event and on entering,
 * hides the cost and shows it again after one second.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using EventSystem = UnityEngine.EventSystems.EventSystem;

public class HeaterWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton
{
    [SerializeField] private string hintLanguageKey;
    
    // animated heater prefabs
    [SerializeField] private GameObject buttonSection;
    
    // repair option
    [SerializeField] private Image actionImage;

    [Space(10)]
    [SerializeField] private Sprite repairSprite;

    [SerializeField] private Sprite actionCostOk;

    [SerializeField] private Sprite actionCostLow;
    
    [Space(10)]
    [SerializeField] private Image actionProgress;

    [SerializeField] private Image currentResourcsProgress;

    [SerializeField] private Image maxCapacityProgress;
    
    [Space(10)]
    [SerializeField] private TextMeshProUGUI actionCostMesh;

    [SerializeField] private TextMeshProUGUI resourcesCountMesh;

    [Space]
    [SerializeField] private Selectable firstToSelect;

    private Canvas canvas;
    [SerializeField] private Heater heater;
    /// <summary>
    /// Cached in Awake, so GameManager.ElectroContainer must already exist when this Awake runs.
    /// </summary>
    private ElectroResourcesContainer electroContainer;

    public override bool IsBroken
    {
        // Follows the heater's own broken state.
        get { return heater.IsBroken; }
    }

    private void Awake()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;
        electroContainer = GameManager.ElectroContainer;

        // refresh type
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;

        // close button from GameCamera zoom out button
        ApplicationEvents.OnZoomOut += HideCanvas;
    }

    void Start()
    {
        // Bars start empty and the button hidden; Update sets them once the canvas is showing.
        maxCapacityProgress.fillAmount =  0;
        resourcesCountMesh.text = string.Empty;
        currentResourcsProgress.fillAmount = 0;
        buttonSection.SetActive(false);
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;

        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }
    
    // Update is called once per frame
    void Update()
    {
        // close canvas
        if (!mouseOnCanvas  && !mouseOnContainer && !mouseOnActionButton)
        {
            HideCanvas();
            return;
        }

        // can't upgrade or repair (button not pressed type is set)
        if (!heater.IsBroken)
        {
            // A working heater shows a full bar and no button; a broken one shows an empty bar and
            // the repair button.
            buttonSection.SetActive(false);
            currentResourcsProgress.fillAmount = 1;
        }
        else
        {
            currentResourcsProgress.fillAmount = 0;
            buttonSection.SetActive(true);
        }

        // current repair/upgrade - state (even when button not shown)
        if (heater.isRepairing)
        {
            // repairProgress feeds fillAmount directly, and Unity clamps fillAmount to the range 0
            // to 1.
            actionProgress.fillAmount = heater.repairProgress;
        }
        else
        {
            actionProgress.fillAmount = 0;
        }
    }

    // optional visual representation
    private void ShowButtonType()
    {
        // no button to show
        if (!heater.IsBroken)
        {
            return;
        }

        // Only a broken heater gets the repair sprite and a visible button section.
        actionImage.sprite = repairSprite;
        buttonSection.SetActive(true);
    }

    #region ISelectableSprite (triggered by SpriteSelector onZoomIn object)

    void ISelectableSprite.ElementEnterSprite(bool enter)
    {
        EnterContainer(enter);
    }

    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer(true);
    }

    private void EnterContainer(bool enter)
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            // Outside zoom, hover changes are ignored, so the pop-up cannot open from the
            // zoomed-out view.
            mouseOnContainer = enter;

            if (enter)
            {
                mouseTrigger.localPosition = new Vector3(0, 0, -.1f);
                
                // show hint
                HintPanel.Instance.SetNewHintText(hintLanguageKey);
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());

                gameObject.SetActive(true);

                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);

                RefreshButton();
            }
        }
    }

    #endregion

    #region buttons (returning from GameUIController)

    void ISelectableActionButton.ElementEnterButton(bool enter)
    {
        // Keeps the canvas open while the pointer is on the action button, and shows the cost only
        // during that hover.
        mouseOnActionButton = enter;
        ShowActionCost(enter);
    }

    public void ShowActionCost(bool show)
    {
        if (show)
        {
            // If electricity 30 covers cost 25, the button shows the OK sprite with white text;
            // with 20 it shows the low sprite with red text.
            if (heater.IsBroken)
            {
                HintPanel.Instance.SetRepairHintText();

                if (electroContainer.ResourcesCount >= heater.repairElectroCost)
                {
                    actionImage.sprite = actionCostOk;
                    actionCostMesh.color = ColorSettings.ColorWhite;
                }
                else
                {
                    actionImage.sprite = actionCostLow;
                    actionCostMesh.color = ColorSettings.ColorRed;
                }
                actionCostMesh.text = heater.repairElectroCost.ToString();
            }

            actionCostMesh.enabled =  true;
        }
        else
        {
            // Hiding the cost restores the hint text set by the last SetNewHintText call and puts
            // back the repair sprite.
            HintPanel.Instance.SetOldHintText();

            actionImage.sprite = repairSprite;
            actionCostMesh.enabled = false;
        }
    }

    public void HandleButtonPress()
    {
        // pressed while repair
        if (heater.isRepairing)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
            return;
        }
        
        // repair option if broken
        if (heater.IsBroken && electroContainer.ResourcesCount >= heater.repairElectroCost)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            heater.Repair();
        }
        else
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
        }
    }

    #endregion

    #region Events

    private void RefreshButton()
    {
        // The cost is hidden first, so it reappears only after the delayed routine runs.
        ShowActionCost(false);

        ShowButtonType();

        // Unity refuses to start a coroutine on an inactive object, so the delayed cost is
        // scheduled only while the pop-up is shown; a pending one is dropped first.
        StopCoroutine("ShowCostRoutine");
        if (gameObject.activeSelf)
        {
            StartCoroutine("ShowCostRoutine");
        }
    }

    private IEnumerator ShowCostRoutine()
    {
        yield return new WaitForSeconds(1f);

        // Shows the cost as a hover would, which for a broken heater also switches the hint to the
        // repair text.
        ShowActionCost(true);
    }

    private void NotifyNoEnergy(bool notWorking)
    {
    }

    #endregion

    /// <summary>
    /// Gives gamepad or keyboard focus to firstToSelect only when there is a repair to make, and
    /// reports whether focus was taken.
    /// </summary>
    public override bool SetFocus()
    {
        if (heater.IsBroken)
        {
            EventSystem.current.SetSelectedGameObject(firstToSelect.gameObject);
            return true;
        }
        return false;
    }
}
