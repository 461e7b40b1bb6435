/*
 * Drives the wood storage's pop-up canvas: an upgrade button with its electricity cost, an upgrade
 * progress bar, the stored count against capacity, and a capacity bar. Pointer callbacks set hover
 * flags. On entering, they refresh the button, which shows the plain icon at once and the cost
 * after a one-second coroutine. Update redraws the bars and text from the wood container each
 * frame and hides the canvas when no flag is set. Upgrade costs are checked against the
 * electricity container's stock, not the wood.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

[RequireComponent( typeof( Animator ) )]
public class WoodWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas {

    [SerializeField] string hintLanguageKey;

    [SerializeField] GameObject buttonSection;

    [SerializeField] Image actionImage;
    [SerializeField, Space(10)] Sprite upgradeSprite;
    [SerializeField] Sprite actionCostOk;
    [SerializeField] Sprite actionCostLow;

    [SerializeField, Space(10)] Image actionProgress;
    [SerializeField] Image currentResourcsProgress;
    [SerializeField] Image maxCapacityProgress;


    [SerializeField, Space(10)] TextMeshProUGUI actionCostMesh;
    [SerializeField] TextMeshProUGUI resourcesCountMesh;
    [SerializeField, Space] Selectable firstToSelect; 

    Canvas canvas;

    Button m_Button;

    /// <summary>
    /// Both come from GameManager in Awake: wood supplies the displays and costs, electricity the
    /// stock checked against them.
    /// </summary>
    WoodResourcesContainer woodContainer;
    ElectroResourcesContainer electroContainer;

    public override bool IsBroken
    {
        get
        {
            return false;
        }
    }

    void Awake()
    {
        this.GetComponent<Canvas>().worldCamera = Camera.main;
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;

        woodContainer = GameManager.WoodContainer;
        electroContainer = GameManager.ElectroContainer;

        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;

        // The first Button found under the canvas; SetFocus selects it.
        m_Button = GetComponentInChildren<Button>();
    }

    void Start()
    {
        buttonSection.SetActive( false );
    }

    void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    void Update()
    {
        // Hidden when the pointer is on none of the sprite, canvas or action button.
        if( mouseOnCanvas == false && mouseOnContainer == false && mouseOnActionButton == false)
        {
            HideCanvas();
        }

        // The button shows only while a higher level exists.
        if( woodContainer.CurrentLevel == woodContainer.maxLevel )
        {
            buttonSection.SetActive( false );
        }
        else if( woodContainer.CurrentLevel < woodContainer.maxLevel )
        {
            buttonSection.SetActive( true ); 
        }


        if (woodContainer.isUpgrading == true)
        {
            actionProgress.fillAmount = woodContainer.upgradeProgress;
        }
        else
        {
            actionProgress.fillAmount = 0.0f;
        }

        // Shows the stored count and the current level's capacity through
        // GameUiView.RESOURCES_FORMAT.
        resourcesCountMesh.text = string.Format(GameUiView.RESOURCES_FORMAT, woodContainer.ResourcesCount, woodContainer.MaxCapacityOnCurrentLevel);

        currentResourcsProgress.fillAmount = woodContainer.GetCurrentResourcesProgress();
    }

    void ShowButtonType()
    {
        if( woodContainer.CurrentLevel < woodContainer.maxLevel )
        {
            actionImage.sprite = upgradeSprite;
            buttonSection.SetActive( true );
        }
    }

    /// <summary>
    /// The shown cost is nextUpgradeElectroCost at the current level. It is white with the ok
    /// sprite when the electricity stock reaches it, and red with the low sprite otherwise;
    /// meanwhile the capacity bar previews the next level. For example, a stock of 12 against a
    /// cost of 12 is enough and shows white. Hiding returns the bar to the current capacity instead
    /// of emptying it.
    /// </summary>
    public void ShowActionCost( bool show )
    {
        if( show == true )
        {
            HintPanel.Instance.SetUpgradeHintText();

            maxCapacityProgress.fillAmount = woodContainer.GetNextLevelCapacityProgress();

            if( electroContainer.ResourcesCount >= woodContainer.nextUpgradeElectroCost[ woodContainer.CurrentLevel ] )
            {
                actionImage.sprite = actionCostOk;
                actionCostMesh.color = ColorSettings.ColorWhite;
            }
            else
            {
                actionImage.sprite = actionCostLow;
                actionCostMesh.color = ColorSettings.ColorRed;
            }

            actionCostMesh.text = woodContainer.nextUpgradeElectroCost[ woodContainer.CurrentLevel ].ToString();
            actionCostMesh.enabled = true;
        }
        else
        {
            HintPanel.Instance.SetOldHintText();
            actionImage.sprite = upgradeSprite;
            actionCostMesh.enabled = false;
            maxCapacityProgress.fillAmount = woodContainer.GetCurrentCapacityProgress();

        }
    }

    /// <summary>
    /// Refuses while upgrading. Otherwise it upgrades when the electricity stock covers the next
    /// cost, playing a click sound, or plays the wrong-button sound.
    /// </summary>
    public void HandleButtonPress()
    {
        if( woodContainer.isUpgrading == true )
        {
            AudioManager.Instance.PlayOnce( AudioManager.Instance.ui_buttonWrong );
            return;
        }

        if( electroContainer.ResourcesCount >= woodContainer.nextUpgradeElectroCost[ woodContainer.CurrentLevel ] )
        {
            AudioManager.Instance.PlayOnce( AudioManager.Instance.ui_Click );
            woodContainer.Upgrade();
        }
        else
        {
            AudioManager.Instance.PlayOnce( AudioManager.Instance.ui_buttonWrong );
        }
    }

    #region ISELECTABLE 
    void ISelectableSprite.ElementEnterSprite( bool enter )
    {
        EnterContainer( enter );
    }

    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer( true );
    }


    #endregion


    /// <summary>
    /// Pointer events count only while zoomed in. Entering keeps the trigger's x and y and sets z
    /// to -0.1. It activates the canvas before RefreshButton, so the cost coroutine can start.
    /// Leaving only clears the flag, for Update to act on.
    /// </summary>
    void EnterContainer( bool enter )
    {
        if( GameCamera.Instance.IsZoomIn )
        {
            mouseOnContainer = enter;

            if( enter == true )
            {
                mouseTrigger.localPosition = new Vector3(mouseTrigger.localPosition.x, mouseTrigger.localPosition.y, -0.1f);
                HintPanel.Instance.SetNewHintText( hintLanguageKey );
                ApplicationEvents.OnHintHover( true, GetInstanceID() );
                this.gameObject.SetActive(true);
                AudioManager.Instance.PlayOnce( AudioManager.Instance.game_popupOn );
                RefreshButton();
            }
        }
    }

    #region ISELECTABLE BUTTON
    /// <summary>
    /// Hovering the button shows the cost immediately; leaving restores the plain icon and the
    /// current capacity bar.
    /// </summary>
    void ISelectableActionButton.ElementEnterButton( bool enter )
    {
        mouseOnActionButton = enter;
        ShowActionCost( enter );
    }


    #endregion

    void RefreshButton()
    {
        ShowActionCost( false );
        ShowButtonType();
        // StartCoroutine needs an active object. Each call drops a pending delay and starts a new
        // one-second delay before the cost shows, only below max level where there is an upgrade.
        StopCoroutine( "ShowCostRoutine" );
        if( this.gameObject.activeSelf && woodContainer.CurrentLevel < woodContainer.maxLevel )
            StartCoroutine( "ShowCostRoutine" );
    }

    IEnumerator ShowCostRoutine()
    {
        yield return new WaitForSeconds( 1.0f );
        ShowActionCost( true );
    }

    void NotifyNoEnergy( bool notWorking )
    {
    }

    /// <summary>
    /// Focus goes to the cached button when the container is broken, or when it is idle and below
    /// max level. It returns false while repairing or upgrading, or at max level.
    /// </summary>
    public override bool SetFocus()
    {
        if( woodContainer.IsBroken == true )
        {
            EventSystem.current.SetSelectedGameObject( m_Button.gameObject );
            return true;
        }

        if( woodContainer.isRepairing == true || woodContainer.isUpgrading == true )
        {
            return false;
        }
        else
        {
            if( woodContainer.CurrentLevel < woodContainer.maxLevel )
            {
                EventSystem.current.SetSelectedGameObject( m_Button.gameObject );
                return true;
            }
        }

        return false;
    }
}
