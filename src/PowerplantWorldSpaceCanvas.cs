/*
 * Shows a world-space popup over the powerplant that offers a repair button while the plant is
 * broken. Pointer hover on the plant sprite, the canvas or the button sets the inherited flags,
 * and Update hides the popup once none is set; otherwise it matches the button section and bars to
 * the plant's broken and repairing state. Hovering the button shows the repair cost, coloured by
 * whether the electro container holds enough, and HandleButtonPress repairs only when the plant is
 * broken, idle and the cost is covered. The OnWorldSpaceCanvasUpdate event resets the button and
 * shows the cost again one second later.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PowerplantWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas
{
    /// <summary>
    /// Key passed to HintPanel when the popup opens.
    /// </summary>
    [SerializeField] private string hintLanguageKey;
    [SerializeField] private GameObject buttonSection;
    [SerializeField] private Image actionImage;
    [SerializeField, Space(10)] private Sprite repairSprite;

    [SerializeField] private Sprite actionCostOk, actionCostLow;

    [SerializeField, Space(10)] private Image actionProgress;
    [SerializeField] private Image currentResourcsProgress;
    [SerializeField] private Image maxCapacityProgress;
    [SerializeField, Space(10)] private TextMeshProUGUI actionCostMesh;
    [SerializeField] private TextMeshProUGUI resourcesCountMesh;

    [Space]
    [SerializeField] private Selectable firstToSelect;

    private Canvas canvas;
    private Powerplant powerplant;
    /// <summary>
    /// Cached in Awake from GameManager, together with the powerplant, and read on every frame and
    /// every press.
    /// </summary>
    private ElectroResourcesContainer electroContainer;

    /// <summary>
    /// Reports the powerplant's own broken state.
    /// </summary>
    public override bool IsBroken => powerplant.IsBroken;

    private void Awake()
    {
        electroContainer = GameManager.ElectroContainer;
        powerplant = GameManager.Powerplant;
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Both handlers are removed in OnDestroy.
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;
    }

    void Start()
    {
        // Starts with an empty capacity bar, no count text and no button section, until Update
        // runs while the popup is open.
        maxCapacityProgress.fillAmount = 0f;
        resourcesCountMesh.text = string.Empty;
        buttonSection.SetActive(false);
    }

    void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    void Update()
    {
        // Unlike the player popup, this one has no section flags; any of these three keeps it
        // open.
        if (!mouseOnCanvas  && !mouseOnContainer && !mouseOnActionButton)
        {
            HideCanvas();
            return;
        }

        // The resource bar reads full while the plant works and empty while it is broken, and the
        // repair button shows only while it is broken.
        if(!powerplant.IsBroken)
        {
            buttonSection.SetActive(false);
            currentResourcsProgress.fillAmount = 1f;
        }
        else
        {
            currentResourcsProgress.fillAmount = 0f;
            buttonSection.SetActive(true);
        }

        // Repair progress fills the action bar only while a repair runs; otherwise the bar is
        // reset to 0.
        if (powerplant.isRepairing)
            actionProgress.fillAmount = powerplant.repairProgress;
        else
            actionProgress.fillAmount = 0f;
    }

    /// <summary>
    /// Restores the repair sprite and shows the button only when broken; when the plant is working,
    /// it changes nothing.
    /// </summary>
    private void ShowButtonType()
    {
        if(powerplant.IsBroken)
        {
            actionImage.sprite = repairSprite;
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
    private void EnterContainer(bool enter)
    {
        // Opens only when zoomed in, and only while the plant is broken or battery is still
        // locked; leaving is taken whatever the plant's state, so the popup can close.
        if ((GameCamera.Instance.IsZoomIn && powerplant.IsBroken) || (GameCamera.Instance.IsZoomIn && !GameManager.BatteryContainer.IsUnlocked) || (GameCamera.Instance.IsZoomIn && !enter))
        {
            mouseOnContainer = enter;
            if (enter)
            {
                mouseTrigger.localPosition = new Vector3(mouseTrigger.localPosition.x, mouseTrigger.localPosition.y, -0.1f);
                HintPanel.Instance.SetNewHintText(hintLanguageKey);
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());
                gameObject.SetActive(true);
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);
                RefreshButton();
            }
        }
    }

    void ISelectableActionButton.ElementEnterButton(bool enter)
    {
        mouseOnActionButton = enter;
        ShowActionCost(enter);
    }
    /// <summary>
    /// With 5 electro and a cost of 3, the button shows the enough-cost sprite and white text; with
    /// 2 it shows the low-cost sprite and red text. Hiding restores the previous hint and, if still
    /// broken, the repair sprite.
    /// </summary>
    private void ShowActionCost(bool show)
    {
        if (show)
        {
            if(powerplant.IsBroken)
            {
                HintPanel.Instance.SetRepairHintText();
                if(electroContainer.ResourcesCount >= powerplant.repairElectroCost)
                {
                    actionImage.sprite = actionCostOk;
                    actionCostMesh.color = ColorSettings.ColorWhite;
                }
                else
                {
                    actionImage.sprite = actionCostLow;
                    actionCostMesh.color = ColorSettings.ColorRed;
                }

                actionCostMesh.text = powerplant.repairElectroCost.ToString();
            }

            actionCostMesh.enabled = true;
        }
        else
        {
            HintPanel.Instance.SetOldHintText();
            if (powerplant.IsBroken)
            {
                actionImage.sprite = repairSprite;
            }
            actionCostMesh.enabled = false;
        }
    }
    /// <summary>
    /// Checks run in order: a repair already in progress is refused first, then the plant must be
    /// broken and the container must hold at least the cost.
    /// </summary>
    public void HandleButtonPress()
    {
        if (powerplant.isRepairing) // powerplant is already repairing
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
            return;
        }
        
        if (powerplant.IsBroken && (electroContainer.ResourcesCount >= powerplant.repairElectroCost))
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            powerplant.Repair();
        }
        else
        {
            Debug.Log("lack of parts");
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
        }
    }

    private void RefreshButton()
    {
        ShowActionCost(false);
        ShowButtonType();

        // StartCoroutine cannot run on an inactive object, so the cost reappears after 1 s only
        // when the popup is open; a pending one is dropped first.
        StopCoroutine("ShowCostRoutine");
        if (gameObject.activeSelf)
            StartCoroutine("ShowCostRoutine");
    }
    System.Collections.IEnumerator ShowCostRoutine()
    {
        yield return new WaitForSeconds(1f);
        ShowActionCost(true);
    }

    /// <summary>
    /// Gives focus to the repair button only while the plant is broken; otherwise it returns false
    /// and selects nothing.
    /// </summary>
    public override bool SetFocus()
    {
        if (powerplant.IsBroken)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstToSelect.gameObject);
            return true;
        }
        return false;
    }
}
