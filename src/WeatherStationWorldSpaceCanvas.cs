/*
 * Drives the weather station's pop-up canvas: a repair or upgrade button with its cost, a
 * temperature readout for today, and a row of forecast days whose count grows with the station
 * level. Pointer callbacks set hover flags. On entering, they refresh the button, which shows the
 * plain icon at once and the cost after a one-second coroutine. Update rebuilds every display from
 * the station each frame and hides the canvas when no flag is set. Awake caches the station, the
 * electricity container and the starting layout positions, and Start builds the day slots, so
 * Update relies on both having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

[RequireComponent( typeof( Animator ) )]
public class WeatherStationWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas {

    /// <summary>
    /// Taken from GameManager in Awake; every display and the IsBroken override read it.
    /// </summary>
    WeatherStation weatherStation;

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

    [SerializeField, Space(10)] Image noEnergy;

    /// <summary>
    /// Awake replaces the Inspector value with the day prefab's width, and Update uses it to shift
    /// the layout per level.
    /// </summary>
    [SerializeField, Space(10)] float oneDayImageWidth;
    /// <summary>
    /// Start replaces these with arrays of maxLevel + 1 entries, one per created day slot,
    /// discarding any Inspector contents.
    /// </summary>
    [SerializeField] TextMeshProUGUI[] dayTemperature;
    [SerializeField] TextMeshProUGUI currentdayTemperature;
    [SerializeField] Image currentDayWeather;
    [SerializeField] Image[] dayWeather;

    [SerializeField] GameObject daysContainer;
    [SerializeField] GameObject daysPrefab;

    Canvas canvas;

    ElectroResourcesContainer electroContainer;

    /// <summary>
    /// Working copies of the starting anchored positions. Update changes only x, keeping the y
    /// values read in Awake.
    /// </summary>
    Vector3 buttonSectionPos;
    float startingButtonSectionPosX;
    RectTransform m_buttonSectionRect;
    /// <summary>
    /// Caches the RectTransform on first use, so Awake can read positions before Start runs.
    /// </summary>
    RectTransform ButtonSectionRect
    {
        get
        {
            if( m_buttonSectionRect == null )
            {
                m_buttonSectionRect = buttonSection.GetComponent<RectTransform>();
            }

            return m_buttonSectionRect;
        }
    }

    Vector3 daysContainerPos;
    RectTransform m_daysContainerRect;
    RectTransform DaysContainerRect
    {
        get
        {
            if( m_daysContainerRect == null )
            {
                m_daysContainerRect = daysContainer.GetComponent<RectTransform>();
            }

            return m_daysContainerRect;
        }
    }

    public override bool IsBroken
    {
        get
        {
            return weatherStation.IsBroken;
        }
    }

    void Awake()
    {
        weatherStation = GameManager.WeatherStation;
        electroContainer = GameManager.ElectroContainer;

        this.GetComponent<Canvas>().worldCamera = Camera.main;
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;

        buttonSectionPos = ButtonSectionRect.anchoredPosition; 
        daysContainerPos = DaysContainerRect.anchoredPosition;
        startingButtonSectionPosX = ButtonSectionRect.anchoredPosition.x;

        // Overrides the serialized width with the prefab's own, so the per-level shift matches the
        // real slot size.
        oneDayImageWidth = daysPrefab.GetComponent<RectTransform>().sizeDelta.x;


        // Both handlers are removed in OnDestroy. RefreshButton runs on every canvas update event,
        // whether or not this canvas is shown.
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
        ApplicationEvents.OnZoomOut += HideCanvas;
    }

    void Start()
    {
        // One slot per level plus one, because at max level Update shows maxLevel + 1 days. For
        // example, maxLevel 3 gives slots Day 1 to Day 4.
        dayTemperature = new TextMeshProUGUI[ GameManager.WeatherStation.maxLevel + 1 ];
        dayWeather = new Image[ GameManager.WeatherStation.maxLevel + 1 ];

        for( int i = 0; i < GameManager.WeatherStation.maxLevel + 1; i++ )
        {
            GameObject daysObject = Instantiate( daysPrefab, daysContainer.transform.position, Quaternion.identity );
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            daysObject.transform.SetParent( daysContainer.transform , false );
            daysObject.name = ( "Day " + ( i + 1 ).ToString() );
            dayTemperature[ i ] = daysObject.GetComponentInChildren<TextMeshProUGUI>();
            // Takes the second Image that GetComponentsInChildren returns, so the day prefab must
            // keep its weather icon in that position.
            dayWeather[ i ] = daysObject.GetComponentsInChildren<Image>()[ 1 ];
            // Slots start hidden; Update shows only those the current level unlocks.
            daysObject.SetActive( false );
        }
         
        currentResourcsProgress.fillAmount = 0.0f;
        buttonSection.SetActive( false );
    }

    void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    void Update()
    {
        // The canvas stays open while the pointer is on the sprite, the canvas or the action
        // button. Once it is hidden, nothing below runs this frame.
        if( mouseOnCanvas == false && mouseOnContainer == false && mouseOnActionButton == false)
        {
            HideCanvas();
            return;
        }

        SetNoPowerNotification( ObjectLightNoPowerSynchro.Instance.powerLightAnimState );

        // A working station at max level has nothing to buy, so the button is hidden. A broken
        // station always shows it, for repair.
        if( weatherStation.IsBroken == false && weatherStation.CurrentLevel == weatherStation.maxLevel )
        {
            buttonSection.SetActive( false );
        }
        else if( weatherStation.IsBroken == true )
        {
            buttonSection.SetActive( true ); 
        }
        else if( weatherStation.IsBroken == false && weatherStation.CurrentLevel < weatherStation.maxLevel )
        {
            buttonSection.SetActive( true ); 
        }

        // Repair progress wins if both flags are set; the bar is empty when idle.
        if( weatherStation.isRepairing == true )
        {
            actionProgress.fillAmount = weatherStation.repairProgress;
        }
        else if( weatherStation.isUpgrading == true )
        {
            actionProgress.fillAmount = weatherStation.upgradeProgress;
        }
        else
        {
            actionProgress.fillAmount = 0.0f;
        }

        // Without power, or while broken, the readouts show "--" instead of a number.
        if( weatherStation.GotPower == false || weatherStation.IsBroken == true )
        {
            currentdayTemperature.text = string.Format( GameUiView.TEMPERATURE_FORMAT, "--" );
        }
        else
        {
            currentdayTemperature.text = string.Format( GameUiView.TEMPERATURE_FORMAT , ( ( int ) weatherStation.CurrentTemperature ).ToString() );
        }

        SetWeatherIcon( currentDayWeather, GameManager.Day );

        // Slot i shows the forecast for GameManager.Day + i + 1. Below max level only the first
        // CurrentLevel slots show; at max level all of them do, one more than the level. For
        // example, with maxLevel 3, level 2 shows two days and level 3 shows four.
        for( int i = 0; i < dayWeather.Length; i++)
        {
            if( i < weatherStation.CurrentLevel || weatherStation.CurrentLevel == weatherStation.maxLevel )
            {
                dayWeather[i].transform.parent.gameObject.SetActive( true );
                if( weatherStation.GotPower == false || weatherStation.IsBroken == true )
                {
                    dayTemperature[ i ].text = string.Format(GameUiView.TEMPERATURE_FORMAT, "--" );
                }
                else
                {
                    // Forecast must hold entries up to GameManager.Day + dayWeather.Length for
                    // this index to succeed.
                    dayTemperature[ i ].text = string.Format( GameUiView.TEMPERATURE_FORMAT, ( ( int ) weatherStation.Forecast[ GameManager.Day + i + 1 ].Temperature ).ToString() );
                }
                SetWeatherIcon( dayWeather[ i ], GameManager.Day + i + 1 );
            }
            else
            {
                dayWeather[ i ].transform.parent.gameObject.SetActive( false );
            }
        }

        // The button moves right by one day width per level. For example, start x 50, width 40 and
        // level 2 put it at 130. The days container then gets 130 - 80 = 50, so its x always
        // equals the button's starting x.
        buttonSectionPos.x = startingButtonSectionPosX + oneDayImageWidth * weatherStation.CurrentLevel;
        ButtonSectionRect.anchoredPosition = buttonSectionPos; 

        daysContainerPos.x = ButtonSectionRect.anchoredPosition.x + -1.0f * oneDayImageWidth * weatherStation.CurrentLevel;
        DaysContainerRect.anchoredPosition = daysContainerPos;

        // The thin bar shows progress within the current level, as the station computes it.
        currentResourcsProgress.fillAmount = weatherStation.GetCurrentLevelUpgradeProgress();
    }

    /// <summary>
    /// Picks the icon by priority: no data without power or when broken, then the warning icon at
    /// or below WeatherSettings.WarningTemperature, then snowy for any first weather state other
    /// than Sunny, else sunny. So a cold sunny day shows the warning icon.
    /// </summary>
    void SetWeatherIcon( Image icon , int day )
    {
        if( weatherStation.GotPower == false || weatherStation.IsBroken == true )
        {
            icon.sprite = GameUiView.Instance.temperatureNoData;
        }
        else
        {
            if( weatherStation.Forecast[ day ].Temperature <= WeatherSettings.WarningTemperature )
            {
                icon.sprite = GameUiView.Instance.temperatureDeath;
            }
            else if( weatherStation.Forecast[ day ].type[0] != Weather.WeatherState.Sunny )
            {
                icon.sprite = GameUiView.Instance.temperatureSnowy;
            }
            else
            {
                icon.sprite = GameUiView.Instance.temperatureSunny;
            }
        }
    }

    /// <summary>
    /// Follows the shared no-power state: -1 clears the icon, 0 and 1 pick the two energy sprites,
    /// and any other value leaves the sprite unchanged.
    /// </summary>
    void SetNoPowerNotification( int state )
    {
        switch( state )
        {
            case -1 :
            {
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.transparent;
            } break;

            case 0:
            {
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.energy0;
            } break;

            case 1:
            {
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.energy1;
            } break;
        }
    }

    /// <summary>
    /// Sets the idle icon: repair when broken, upgrade when below max level. At max level while
    /// working it changes nothing, and Update hides the section.
    /// </summary>
    void ShowButtonType()
    {
        if( weatherStation.IsBroken == true )
        {
            actionImage.sprite = repairSprite;
            buttonSection.SetActive( true );
        }
        else
        {
            if( weatherStation.CurrentLevel < weatherStation.maxLevel )
            {
                actionImage.sprite = upgradeSprite;
                buttonSection.SetActive( true );
            }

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
    /// Entering sets the trigger's z to -0.1, keeping x and y. It also shows the hint and activates
    /// the canvas before RefreshButton, so its coroutine can start, then plays the pop-up sound.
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
    /// Hovering the button shows the cost at once, skipping the one-second delay; leaving restores
    /// the plain icon.
    /// </summary>
    void ISelectableActionButton.ElementEnterButton( bool enter )
    {
        mouseOnActionButton = enter;
        ShowActionCost( enter );
    }


    #endregion

    /// <summary>
    /// The cost comes from the repair or next-upgrade table at the current level. It shows white
    /// with the ok sprite if the electricity stock covers it, and red with the low sprite
    /// otherwise; the upgrade case also previews the next level on the capacity bar. For example, a
    /// stock of 8 against a cost of 10 shows 10 in red. Hiding restores the hint and the action
    /// icon and empties the capacity bar.
    /// </summary>
    void ShowActionCost( bool show )
    {
        if( show == true )
        {
            if( weatherStation.IsBroken == true )
            {
                HintPanel.Instance.SetRepairHintText();
                if( electroContainer.ResourcesCount >= weatherStation.repairElectroCost[ weatherStation.CurrentLevel ] )
                {
                    actionCostMesh.color = ColorSettings.ColorWhite;
                    actionImage.sprite = actionCostOk;
                }
                else
                {
                    actionCostMesh.color = ColorSettings.ColorRed;
                    actionImage.sprite = actionCostLow;
                }
                actionCostMesh.text = weatherStation.repairElectroCost[ weatherStation.CurrentLevel ].ToString();

            }
            else
            {
                HintPanel.Instance.SetUpgradeHintText();
                maxCapacityProgress.fillAmount = weatherStation.GetNextLevelUpgradeProgress();
                Debug.Log("next progress " + weatherStation.GetNextLevelUpgradeProgress());

                if( electroContainer.ResourcesCount >= weatherStation.nextUpgradeElectroCost[ weatherStation.CurrentLevel ] )
                {
                    actionCostMesh.color = ColorSettings.ColorWhite;
                    actionImage.sprite = actionCostOk;
                }
                else
                {
                    actionCostMesh.color = ColorSettings.ColorRed;
                    actionImage.sprite = actionCostLow;
                }

                actionCostMesh.text = weatherStation.nextUpgradeElectroCost[ weatherStation.CurrentLevel ].ToString();
            }
            actionCostMesh.enabled = true;
        }
        else
        {
            HintPanel.Instance.SetOldHintText();
            if( weatherStation.IsBroken == true )
            {
                actionImage.sprite = repairSprite;
            }
            else
            {
                actionImage.sprite = upgradeSprite;
            }
            actionCostMesh.enabled = false;
            maxCapacityProgress.fillAmount = 0.0f;

        }
    }

    /// <summary>
    /// Refuses while repairing or upgrading. Otherwise it repairs if broken and affordable, or
    /// upgrades if working and affordable, with a click sound; anything else plays the wrong-button
    /// sound.
    /// </summary>
    public void HandleButtonPress()
    {
        if( weatherStation.isRepairing == true || weatherStation.isUpgrading == true )
        {
            AudioManager.Instance.PlayOnce( AudioManager.Instance.ui_buttonWrong );
            return;
        }

        if( weatherStation.IsBroken == true && electroContainer.ResourcesCount >= weatherStation.repairElectroCost[ weatherStation.CurrentLevel ] )
        {
            AudioManager.Instance.PlayOnce( AudioManager.Instance.ui_Click );
            weatherStation.Repair();
        }
        else if( weatherStation.IsBroken == false && electroContainer.ResourcesCount >= weatherStation.nextUpgradeElectroCost[ weatherStation.CurrentLevel ] )
        {
            AudioManager.Instance.PlayOnce( AudioManager.Instance.ui_Click );
            weatherStation.Upgrade();
        }
        else
        {
            Debug.Log( "lack of parts" );
            AudioManager.Instance.PlayOnce( AudioManager.Instance.ui_buttonWrong );
        }
    }

    /// <summary>
    /// Resets to the plain icon, then shows the cost after one second, dropping a pending one; only
    /// a repair or an upgrade below max level has a cost. StartCoroutine cannot run on an inactive
    /// object, hence the check. The coroutine is started by name, so renaming ShowCostRoutine
    /// breaks this without a compile error.
    /// </summary>
    void RefreshButton()
    {
        ShowActionCost( false );
        ShowButtonType();
        StopCoroutine( "ShowCostRoutine" );
        if( this.gameObject.activeSelf && ( weatherStation.IsBroken || weatherStation.CurrentLevel < weatherStation.maxLevel ) )
            StartCoroutine( "ShowCostRoutine" );
    }

    IEnumerator ShowCostRoutine()
    {
        yield return new WaitForSeconds( 1.0f );
        ShowActionCost( true );
    }

    /// <summary>
    /// Gives the first Button under the section keyboard or controller focus, but only while the
    /// section is shown. Returns whether focus was set.
    /// </summary>
    public override bool SetFocus()
    {
        if( buttonSection.activeSelf )
        {
            EventSystem.current.SetSelectedGameObject( buttonSection.GetComponentInChildren<Button>().gameObject );
            return true;
        }

        return false;
    }

}
