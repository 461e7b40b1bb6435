/*
 * Shows a capsule's repair panel the same way the battery canvas shows its upgrade panel. A
 * zoomed-in hover or click opens it, and Update hides it once the pointer leaves the sprite,
 * canvas and button. While it is open, Update copies the broken state, repair progress and
 * no-power symbol onto the panel. RefreshButton resets the action section and shows the repair
 * cost one second later. HandleButtonPress repairs only a broken, idle capsule, and only when the
 * electro count covers repairElectroCost.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Capsule canvas displays repair/no power (for player) ui and behaviour
/// </summary>
public class CapsuleWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas
{
    [SerializeField]
    private string hintLanguageKey;

    [SerializeField]
    private GameObject buttonSection;

    [SerializeField]
    private Image actionImage;
    [SerializeField, Space(10f)]
    private Sprite repairSprite;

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

    [SerializeField, Space(10f)]
    private Image noEnergy;

    /// <summary>
    /// firstToSelect receives focus in SetFocus while the capsule is broken.
    /// </summary>
    [SerializeField, Space]
    private Selectable firstToSelect;

    private Canvas canvas;

    /// <summary>
    /// capsule is assigned in the inspector, unlike the electro container, which is read from
    /// GameManager.
    /// </summary>
    [SerializeField]
    private Capsule capsule;

    private ElectroResourcesContainer electroContainer;

    public override bool IsBroken
    {
        get
        {
            return capsule.IsBroken;
        }
    }

    private void Awake()
    {
        // Awake sets mouseTrigger, which HideCanvas and EnterContainer move along z.
        GetComponent<Canvas>().worldCamera = Camera.main;
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;
        electroContainer = GameManager.ElectroContainer;
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;
    }

    private void Start()
    {
        // Start clears the rings, text and section; Update fills them once the canvas is shown.
        maxCapacityProgress.fillAmount = 0f;
        resourcesCountMesh.text = string.Empty;
        currentResourcsProgress.fillAmount = 0f;
        buttonSection.SetActive(false);
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    private void Update()
    {
        // Update returns right after hiding, so nothing else on the panel changes in that frame.
        if (!mouseOnCanvas && !mouseOnContainer && !mouseOnActionButton)
        {
            HideCanvas();
            return;
        }

        // The no-power symbol follows the state of the shared ObjectLightNoPowerSynchro instance,
        // read every frame.
        SetNoPowerNotification(ObjectLightNoPowerSynchro.Instance.powerLightAnimState);

        // The ring is full for a working capsule and empty for a broken one, and the button
        // section is shown only while the capsule is broken.
        if (!capsule.IsBroken)
        {
            buttonSection.SetActive(false);
            currentResourcsProgress.fillAmount = 1f;
        }
        else
        {
            currentResourcsProgress.fillAmount = 0f;
            buttonSection.SetActive(true);
        }

        if(capsule.isRepairing)
        {
            actionProgress.fillAmount = capsule.repairProgress;
        }
        else
        {
            actionProgress.fillAmount = 0f;
        }
    }

    // shows repair button if  capsule broken
    private void ShowButtonType()
    {
        if (capsule.IsBroken)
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
        if (GameCamera.Instance.IsZoomIn)
        {
            mouseOnContainer = enter;
            if (enter)
            {
                // Here x and y are also set to 0, while HideCanvas keeps x and y and resets only
                // z.
                mouseTrigger.localPosition = new Vector3(0f, 0f, -0.1f);

                HintPanel.Instance.SetNewHintText(hintLanguageKey);
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());

                gameObject.SetActive(true);
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);

                //display repair button
                RefreshButton();
            }
        }
    }

    void ISelectableActionButton.ElementEnterButton(bool enter)
    {
        mouseOnActionButton = enter;
        ShowActionCost(enter);
    }

    // Display action costs
    public void ShowActionCost(bool show)
    {
        if (show)
        {
            // Sprite, color and text are set only for a broken capsule; the cost text is enabled
            // in either case.
            if(capsule.IsBroken)
            {
                HintPanel.Instance.SetRepairHintText();
                // An equal count is enough: with a repairElectroCost of 5 and 5 electro, the OK
                // sprite and white text show.
                if (electroContainer.ResourcesCount >= capsule.repairElectroCost)
                {
                    actionImage.sprite = actionCostOk;
                    actionCostMesh.color = ColorSettings.ColorWhite;
                }
                else
                {
                    actionImage.sprite = actionCostLow;
                    actionCostMesh.color = ColorSettings.ColorRed;
                }
                actionCostMesh.text = capsule.repairElectroCost.ToString();
            }

            actionCostMesh.enabled = true;
        }
        else
        {
            HintPanel.Instance.SetOldHintText();
            actionImage.sprite = repairSprite;
            actionCostMesh.enabled = false;
        }
    }

    public void HandleButtonPress()
    {
        // While a repair is running, presses only play the wrong-button sound.
        if (capsule.isRepairing)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
            return;
        }

        // Both conditions must hold; a working capsule or too little electro plays the
        // wrong-button sound.
        if (capsule.IsBroken && electroContainer.ResourcesCount >= capsule.repairElectroCost)
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
            capsule.Repair();
        }
        else
        {
            AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
        }
    }

    public void MouseEnterCanvas(bool enter)
    {
        // Has the same effect as ElementEnterCanvas in the base class.
        mouseOnCanvas = enter;
    }

    private void RefreshButton()
    {
        // The section is reset first, and ShowButtonType then sets the repair sprite and shows the
        // section if the capsule is broken.
        ShowActionCost(false);
        ShowButtonType();
        // A pending delayed cost display is dropped, so only the latest refresh shows the cost.
        StopCoroutine("ShowCostRoutine");
        // StartCoroutine needs an active object, so the delayed cost display starts only while the
        // canvas is visible. There is no further check here; ShowActionCost handles a working
        // capsule.
        if (gameObject.activeSelf)
        {
            StartCoroutine("ShowCostRoutine");
        }
    }

    // Display the costs after a small waiting, because of syncro animation with containers
    private IEnumerator ShowCostRoutine()
    {
        yield return new WaitForSeconds(1f);
        ShowActionCost(true);
    }

    // Shows an energy symbol if power is out and the sprite glows (and therefor broken)
    private void SetNoPowerNotification(int state)
    {
        // Values other than -1, 0 and 1 leave the current sprite unchanged, and -1 shows the
        // transparent sprite, which hides the symbol.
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

    // All new buttons need to set focus. When EventSystem lost focus it forget the current selected button and jumps to the first
    public override bool SetFocus()
    {
        // Returns false for a working capsule, so the caller knows no button was selected.
        if (capsule.IsBroken)
        {
            EventSystem.current.SetSelectedGameObject(firstToSelect.gameObject);
            return true;
        }

        return false;
    }
}
