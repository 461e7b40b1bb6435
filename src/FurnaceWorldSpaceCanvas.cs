/*
 * A world-space popup over the wood container shows its remaining burning time and offers only a
 * repair, paid in electro, while the container is broken. The hover flags from the sprite, the
 * button and MouseEnterCanvas keep it open, and Update hides it when all three are false. Entering
 * while zoomed in activates it and calls RefreshButton, which shows the repair icon first and the
 * cost a second later. The OnWorldSpaceCanvasUpdate and OnZoomOut events drive refreshing and
 * hiding.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Animator))]
public class FurnaceWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas
{
#pragma warning disable 0649
    [SerializeField] string hintLanguageKey;

    [SerializeField] GameObject buttonSection;
    [SerializeField] Image actionImage;
    [SerializeField, Space(10)] Sprite repairSprite;
    [SerializeField] Sprite actionCostOk;
    [SerializeField] Sprite actionCostLow;

    [SerializeField, Space(10)] Image actionProgress;
    [SerializeField] Image currentResourcsProgress;
    [SerializeField] Image maxCapacityProgress;

    [SerializeField, Space(10)] TextMeshProUGUI actionCostMesh;
    [SerializeField] TextMeshProUGUI resourcesCountMesh;
#pragma warning restore 0649

    private Canvas canvas;
    /// <summary>
    /// Supplies the broken state, repair costs and burning time shown here.
    /// </summary>
    WoodResourcesContainer woodContainer;
    /// <summary>
    /// Its ResourcesCount pays for repairs.
    /// </summary>
    ElectroResourcesContainer electroContainer;

    public override bool IsBroken
    {
        get
        { return false; }
    }

    private void Awake()
    {
        // A world-space canvas needs an event camera to receive UI raycasts.
        GetComponent<Canvas>().worldCamera = Camera.main;

        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;

        woodContainer = GameManager.WoodContainer;
        electroContainer = GameManager.ElectroContainer;

        // Subscribed in Awake so the handlers persist while HideCanvas keeps the object inactive;
        // OnDestroy removes them.
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;

    }
    private void Start()
    {
        // Nothing else in this class sets this fill, so it stays at 0.
        maxCapacityProgress.fillAmount = 0;
        buttonSection.SetActive(false);
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    void Update()
    {
        if (!mouseOnCanvas && !mouseOnContainer && !mouseOnActionButton)
        {
            HideCanvas();
            // Nothing else is refreshed once the popup is hidden.
            return;
        }

        // The button section is visible exactly while the container is broken.
        if (!woodContainer.IsBroken)
        {
            buttonSection.SetActive(false);
        }
        else if (woodContainer.IsBroken)
        {
            buttonSection.SetActive(true);
        }

        // Shows repairProgress only while a repair is running.
        if (woodContainer.isRepairing)
        {
            actionProgress.fillAmount = woodContainer.repairProgress;
        }
        else
        {
            actionProgress.fillAmount = 0;
        }

        // Shows burning time in the hour format instead of a resource count.
        resourcesCountMesh.text = string.Format(GameUiView.RESOURCES_HOUR_FORMAT, woodContainer.BurningTime);
        currentResourcsProgress.fillAmount = woodContainer.GetBurningTimeProgress();
    }

        
    private void ShowButtonType()
    {
        if (woodContainer.IsBroken)
        {
            actionImage.sprite = repairSprite;
            buttonSection.SetActive(true);
        }       
        
    }

    #region ISelectableSprite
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
        // Ignored unless zoomed in; on leave only the flag is cleared.
        if (GameCamera.Instance.IsZoomIn)
        {
            mouseOnContainer = enter;
            if (enter)
            {
                // Moves only z; HideCanvas resets the trigger to zero.
                mouseTrigger.localPosition = new Vector3(mouseTrigger.localPosition.x, mouseTrigger.localPosition.y, -0.1f);
                HintPanel.Instance.SetNewHintText(hintLanguageKey);
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());
                this.gameObject.SetActive(true);
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);
                RefreshButton();
            }
        }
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
    private void ShowActionCost(bool show)
    {
        if (show)
        {
            // Only a broken container updates the hint, icon colour and cost text. For example,
            // with repairElectroCost [4, 6] at level 0, 4 or more electro gives the ok sprite.
            if (woodContainer.IsBroken)
            {
                HintPanel.Instance.SetRepairHintText();

                if (electroContainer.ResourcesCount >= woodContainer.repairElectroCost[woodContainer.CurrentLevel])
                {
                    actionImage.sprite = actionCostOk;
                    actionCostMesh.color = ColorSettings.ColorWhite;
                }
                else
                {
                    actionImage.sprite = actionCostLow;
                    actionCostMesh.color = ColorSettings.ColorRed;
                }
                actionCostMesh.text = woodContainer.repairElectroCost[woodContainer.CurrentLevel].ToString();
            }           
                       
            actionCostMesh.enabled = true;
        }
        else
        {
            // Restores the previous hint and the repair icon, and hides the cost.
            HintPanel.Instance.SetOldHintText();

            actionImage.sprite = repairSprite;
            actionCostMesh.enabled = false;
        }
    }
    #endregion

    #region ButtonController
    public void HandleButtonPress()
    {
        // A press during a repair only plays the wrong sound.
        if(woodContainer.isRepairing)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
            return;
        }

        if (woodContainer.IsBroken && electroContainer.ResourcesCount >= woodContainer.repairElectroCost[woodContainer.CurrentLevel])
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            woodContainer.Repair();            
        }
        else
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
        }
    }
    #endregion

    #region Canvas display control
    /// <summary>
    /// Sets the canvas hover flag that Update reads to decide whether the popup stays open.
    /// </summary>
    public void MouseEnterCanvas(bool enter)
    {
        mouseOnCanvas = enter;
    }

    private void RefreshButton()
    {
        ShowActionCost(false);
        ShowButtonType();
        // A pending delayed cost display is dropped, so only the latest refresh shows the cost.
        StopCoroutine("ShowCostRoutine");
        // With no state condition, the delayed cost call runs whenever the popup is shown.
        if (gameObject.activeSelf)
        {
            StartCoroutine("ShowCostRoutine");
        }
    }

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
    /// Gamepad focus is left entirely to the base class.
    /// </summary>
    public override bool SetFocus()
    {
        return base.SetFocus();
    }
}
