/*
 * A world-space popup over the food container shows its amount, capacity and any repair or upgrade
 * progress, and offers one action button. A broken container takes priority and offers a repair;
 * an intact one offers an upgrade below maxLevel. Both costs are paid in electro, so they are
 * checked against the electro container's ResourcesCount. Each frame it also copies the shared
 * no-power light state into an icon. Hover flags, RefreshButton with its delayed cost, and the
 * OnZoomOut hiding work as in the other container popups.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class FoodWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas
{
#pragma warning disable 0649
    [SerializeField] string hintLanguageKey;

    [SerializeField] GameObject buttonSection;
    [SerializeField] Image actionImage;
    [SerializeField, Space(10)] Sprite repairSprite;
    [SerializeField] Sprite upgradeSprite;
    [SerializeField] Sprite actionCostOk;
    [SerializeField] Sprite actionCostLow;

    [SerializeField, Space(10)] Image actionProgress;
    [SerializeField] Image currentResourcsProgress;
    [SerializeField] Image maxCapacityProgress;

    [SerializeField, Space(10)] TextMeshProUGUI actionCostMesh;
    [SerializeField] TextMeshProUGUI resourcesCountMesh;

    /// <summary>
    /// Its sprite is replaced every frame by SetNoPowerNotification.
    /// </summary>
    [SerializeField, Space(10)] Image noEnergy;
        
    [SerializeField, Space] Selectable firstToSelect;
#pragma warning restore 0649

    private Canvas canvas;
    Button m_Button;
    FoodResourcesContainer foodContainer;
    /// <summary>
    /// Needed only for the electro balance that pays repairs and upgrades.
    /// </summary>
    ElectroResourcesContainer electroContainer;
    public override bool IsBroken
    {
        // Reports the food container's broken state.
        get
        { return foodContainer.IsBroken; }
    }
    private void Awake()
    {
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;

        foodContainer = GameManager.FoodContainer;
        electroContainer = GameManager.ElectroContainer;

        // A world-space canvas needs an event camera to receive UI raycasts.
        GetComponent<Canvas>().worldCamera = Camera.main;

        // Subscribed in Awake so the handlers persist while the popup is inactive; RefreshButton
        // therefore checks activeSelf.
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;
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
        if (!mouseOnCanvas && !mouseOnContainer && !mouseOnActionButton)
        {
            HideCanvas();
            // Returning skips every display update once the popup is hidden.
            return;
        }

        SetNoPowerNotification(ObjectLightNoPowerSynchro.Instance.powerLightAnimState);

        // A broken container shows the button even at maxLevel; an intact one hides it only at
        // maxLevel.
        if (!foodContainer.IsBroken && foodContainer.CurrentLevel == foodContainer.maxLevel)
        {
            buttonSection.SetActive(false);
        }
        else if (foodContainer.IsBroken)
        {
            buttonSection.SetActive(true);
        }

        else if (!foodContainer.IsBroken && foodContainer.CurrentLevel < foodContainer.maxLevel)
        {
            buttonSection.SetActive(true);
        }
        
            // Repair progress takes precedence over upgrade progress.
            if (foodContainer.isRepairing)
            {
                actionProgress.fillAmount = foodContainer.repairProgress;
            }
        else if (foodContainer.isUpgrading)
        {
            actionProgress.fillAmount = foodContainer.upgradeProgress;
        }
        else
        {
            actionProgress.fillAmount = 0;
        }



        resourcesCountMesh.text = string.Format(GameUiView.RESOURCES_FORMAT, foodContainer.ResourcesCount, foodContainer.MaxCapacityOnCurrentLevel);
        currentResourcsProgress.fillAmount = foodContainer.GetCurrentResourcesProgress();
    }


    /// <summary>
    /// State -1 gives the transparent sprite and states 0 and 1 give the two energy sprites; any
    /// other value leaves the sprite unchanged.
    /// </summary>
    private void SetNoPowerNotification(int state)
    {
        switch (state)
        {
            case -1:
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.transparent;
                break;
            case 0:
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.energy0;
                break;
            case 1:
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.energy1;
                break;
        }
    }

    /// <summary>
    /// Repair wins over upgrade; an intact container at maxLevel changes nothing here.
    /// </summary>
    private void ShowButtonType()
    {
        if(foodContainer.IsBroken)
        {
            actionImage.sprite = repairSprite;
            buttonSection.SetActive(true);
        }        
        else if (!foodContainer.IsBroken && foodContainer.CurrentLevel < foodContainer.maxLevel)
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
    /// A click counts as entering the container.
    /// </summary>
    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer(true);
    }

    private void EnterContainer(bool enter)
    {
        // Ignored unless zoomed in; on leave only the flag is cleared and Update does the hiding.
        if (GameCamera.Instance.IsZoomIn)
        {
            mouseOnContainer = enter;
            if (enter)
            {
                HintPanel.Instance.SetNewHintText(hintLanguageKey);
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());
                // Keeps the trigger's x and y and moves only z, which HideCanvas resets.
                mouseTrigger.localPosition = new Vector3(mouseTrigger.localPosition.x, mouseTrigger.localPosition.y, -0.1f);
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
    /// <summary>
    /// The repair branch leaves maxCapacityProgress alone, while the upgrade branch previews the
    /// next level's capacity. With repairElectroCost [5, 8] and CurrentLevel 1, a cost of 8 is
    /// shown: 8 or more electro gives white text, 7 gives red.
    /// </summary>
    private void ShowActionCost(bool show)
    {
        if (show)
        {           
            if (foodContainer.IsBroken)
            {
                HintPanel.Instance.SetRepairHintText();

                if (electroContainer.ResourcesCount >= foodContainer.repairElectroCost[foodContainer.CurrentLevel])
                {
                    actionImage.sprite = actionCostOk;
                    actionCostMesh.color = ColorSettings.ColorWhite;
                }
                else
                {
                    actionImage.sprite = actionCostLow;
                    actionCostMesh.color = ColorSettings.ColorRed;
                }
                actionCostMesh.text = foodContainer.repairElectroCost[foodContainer.CurrentLevel].ToString();
            }
            else
            {
                HintPanel.Instance.SetUpgradeHintText();
                maxCapacityProgress.fillAmount = foodContainer.GetNextLevelCapacityProgress();

                if (electroContainer.ResourcesCount >= foodContainer.nextUpgradeElectroCost[foodContainer.CurrentLevel])
                {
                    actionImage.sprite = actionCostOk;
                    actionCostMesh.color = ColorSettings.ColorWhite;
                }
                else
                {
                    actionImage.sprite = actionCostLow;
                    actionCostMesh.color = ColorSettings.ColorRed;
                }
                actionCostMesh.text = foodContainer.nextUpgradeElectroCost[foodContainer.CurrentLevel].ToString();
            }
            actionCostMesh.enabled = true;
        }
        else
        {
            // Restores the idle icon for the current state, the current-capacity fill and the
            // previous hint.
            HintPanel.Instance.SetOldHintText();

            if (foodContainer.IsBroken)
            {
                actionImage.sprite = repairSprite;
            }
            else
            {
                actionImage.sprite = upgradeSprite;
            }
            actionCostMesh.enabled = false;
            maxCapacityProgress.fillAmount = foodContainer.GetCurrentCapacityProgress();
        }
    }
    #endregion 
     
    #region ButtonController
    public void HandleButtonPress()
    {
        // Either action in progress blocks both kinds of press.
        if (foodContainer.isRepairing || foodContainer.isUpgrading)
        {
                AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
                return;
        }

        // Broken and intact cases are exclusive, so one press starts at most one action.
        if (foodContainer.IsBroken && electroContainer.ResourcesCount >= foodContainer.repairElectroCost[foodContainer.CurrentLevel])
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            foodContainer.Repair();                        
        }
        else if(!foodContainer.IsBroken && electroContainer.ResourcesCount >= foodContainer.nextUpgradeElectroCost[foodContainer.CurrentLevel])
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            foodContainer.Upgrade();
        }
        else
        {
            Debug.Log("lack of parts");
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
        }
    }
    #endregion
         
    private void RefreshButton()
    {
        ShowActionCost(false);
        ShowButtonType();
        // A pending delayed cost display is dropped, so only the latest refresh shows the cost.
        StopCoroutine("ShowCostRoutine");
        // There is a cost to show only for a repair or an upgrade below maxLevel.
        if (gameObject.activeSelf && (foodContainer.IsBroken || foodContainer.CurrentLevel < foodContainer.maxLevel))
        {
            StartCoroutine("ShowCostRoutine");
        }
    }

    /// <summary>
    /// Waits one second of scaled time before showing the cost; it is started by name from
    /// RefreshButton.
    /// </summary>
    IEnumerator ShowCostRoutine()
    {
        yield return new WaitForSeconds(1);
        ShowActionCost(true);
    }

    #region ISelectableCanvas
    /// <summary>
    /// A broken container is checked first, so its button is focused even while the repair runs. An
    /// intact container gets focus only below maxLevel with no upgrade running.
    /// </summary>
    bool ISelectableCanvas.SetFocus()
    {
        if (foodContainer.IsBroken)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_Button.gameObject);
            return true;
        }
        if (foodContainer.isRepairing)
        {
            return false;
        }
        if (foodContainer.CurrentLevel < foodContainer.maxLevel && !foodContainer.isUpgrading)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_Button.gameObject);
            return true;
        }
        return false;
    }
    #endregion
}
