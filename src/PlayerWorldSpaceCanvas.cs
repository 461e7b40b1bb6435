/*
 * Drives a world-space popup over one player character: while the pointer is over the character,
 * the canvas, a hover section or the action button, Update keeps the canvas at a fixed height,
 * picks the dead, fly-away or alive panel, and refreshes sprites, markers and bars from the
 * Player. Pointer enter and exit calls through the selection interfaces set the hover flags. Most
 * exits clear their flag only after a short coroutine delay, so sliding from sprite to canvas to
 * section doesn't close the popup. Once every flag is false, Update calls HideCanvas, which resets
 * all state and raises OnHide. Each button handler plays a click, hands an action to the Player or
 * raises a popup event, then hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class PlayerWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableWork, ISelectableLearn, ISelectableCanvas
{
    /// <summary>
    /// Anchored positions for the dead panel; SetCanvasType picks one from the way the player
    /// faces.
    /// </summary>
    Vector2 deadPanelLeftPos = new Vector2(-350, -100);
    Vector2 deadPanelRightPos = new Vector2(-120, -100);

    /// <summary>
    /// Source of every value the popup shows and the receiver of every action its buttons choose.
    /// </summary>
    [SerializeField] private Player player; 

    [SerializeField, Space(10)] private GameObject alivePanel;
    [SerializeField] GameObject deadPanel, flyAwayPanel;
    /// <summary>
    /// Cached in Awake so SetCanvasType can move the dead panel each frame without a lookup.
    /// </summary>
    RectTransform deadPanelRect;
    [SerializeField] private Image avatar;
    [SerializeField] Material glitchMaterial;

    [SerializeField] private GameObject workSection, learnSection, learnBatteryButton, reviveButton, deadBgSurvival, deadBgStory;
    /// <summary>
    /// Both arrays are indexed wood, food, electro, battery; learnButton has a fifth entry that
    /// Update hides once the learnable skills are all complete.
    /// </summary>
    [SerializeField] GameObject[] workButton, learnButton;
    /// <summary>
    /// Parallel to workButton: entry i is the rect that SortWork moves for workButton[i].
    /// </summary>
    [SerializeField] RectTransform[] workButtonPosition;

    public const int REVIVE_COST = 5;

    #region Images
    /// <summary>
    /// These bars take Player levels and skills directly as fill amounts, which Unity clamps to the
    /// 0 to 1 range.
    /// </summary>
    [SerializeField, Space(10)] Image eatProgress, restProgress, learnWoodProgress, learnFoodProgress, learnElectroProgress, learnBatteryProgress, workWoodProgress, workFoodProgress, workElectroProgress, workBatteryProgress;

    [SerializeField, Space(10)] private Image workMarker, restMarker, eatMarker, learnMarker;

    [SerializeField, Space(10)] private Image workButtonImage;
    [SerializeField] private GameObject workButtonProgress;
    [SerializeField] private Image workButtonProgressImage, workButtonProgressMaxImage;

    [SerializeField] private Image learnButtonImage;
    [SerializeField] private GameObject learnButtonProgress;
    [SerializeField] private Image learnButtonProgressImage;

    [Header("Section sprites"), SerializeField, Space(10)] Sprite work;
    [SerializeField]  Sprite learn;

    [Header("Work sprites"), SerializeField] Sprite w_wood;
    [SerializeField] Sprite w_food, w_electro, w_battery;

    [Header("Learn sprites"), SerializeField] Sprite l_wood;
    [SerializeField] Sprite l_food, l_electro, l_battery;
    #endregion

    [SerializeField, Space] private Selectable aliveFirstToSelect;
    [SerializeField] private Selectable flyAwayFirstToSelect;
    [SerializeField] private Selectable deadFirstToSelect;

    /// <summary>
    /// Set by the section hover handlers and read by Update, so the popup stays open while the
    /// pointer is over a section rather than the canvas body.
    /// </summary>
    public bool mouseOnWorkPanel;
    public bool mouseOnLearnPanel;

    /// <summary>
    /// Base delay in seconds: section hides wait 0.3 s, the canvas hide waits 1.5 times that (0.45
    /// s), and leaving the container waits half (0.15 s).
    /// </summary>
    float hideUIdeley = 0.3f;
    /// <summary>
    /// Horizontal step SortWork adds between visible work buttons.
    /// </summary>
    [SerializeField] float buttonWidth;

    /// <summary>
    /// The player popup never reports itself as broken.
    /// </summary>
    public override bool IsBroken => false;

    private void Awake()
    {
        // The SpriteSelector's transform is the pointer trigger: OpenUI pulls it forward to z -0.1
        // and HideCanvas puts it back at zero.
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;
        // A world-space canvas needs a camera to turn screen pointer positions into hits on its
        // controls.
        GetComponent<Canvas>().worldCamera = Camera.main;
        deadPanelRect = deadPanel.GetComponent<RectTransform>();
        // Zooming out closes the popup; OnDestroy removes the handler so the event doesn't keep
        // calling into a destroyed component.
        ApplicationEvents.OnZoomOut += HideCanvas;
    }

    void Start()
    {
        // Sets the right panel before the popup is first shown.
        SetCanvasType();
    }

    void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
    }

    protected void OnDisable()
    {
        // Clears guiOpen however the object ends up disabled, not only through HideCanvas, and
        // cancels any pending hide timers.
        player.guiOpen = false;
        StopAllCoroutines();
    }

    void Update()
    {
        // Any one of the five flags keeps the popup open; only when all are false is it hidden,
        // and the rest of the frame is skipped.
        if (!mouseOnContainer && !mouseOnCanvas && !mouseOnWorkPanel && !mouseOnLearnPanel && !mouseOnActionButton)
        {
            HideCanvas();
            return;
        }
        // Pins the canvas to y = -2.9 on every frame while it is open, whatever height it was
        // moved to.
        if (transform.position.y < -2.9f || transform.position.y > -2.9f)
        {
            transform.position = new Vector3(transform.position.x, -2.9f, transform.position.z);
        }
        // Set on every open frame; HideCanvas and OnDisable are the paths that clear it.
        player.guiOpen = true;

         SetAvatarGlitch();
         SetCanvasType();
         SetWorkButtonImage();
         SetLearnButtonImage();
         SetMarkerImage();

        // Each learn button stays until its skill reaches 1: for example, WoodSkill 0.4 keeps
        // learnButton[0] shown and 1.0 hides it.
        if (player.WoodSkill >= 1) learnButton[0].SetActive(false);
        else           learnButton[0].SetActive(true);

        if (player.FoodSkill >= 1) learnButton[1].SetActive(false);
        else           learnButton[1].SetActive(true);

        if (player.ElectroSkill >= 1) learnButton[2].SetActive(false);
        else           learnButton[2].SetActive(true);

        if (player.BatterySkill >= 1) learnButton[3].SetActive(false);
        else           learnButton[3].SetActive(true);

        // learnButton[4] is hidden only when every learnable skill equals exactly 1; BatterySkill
        // counts toward this only once the battery container is unlocked.
        if (GameManager.BatteryContainer.IsUnlocked)
        {
            if (player.WoodSkill == 1 && player.FoodSkill == 1 && player.ElectroSkill == 1 && player.BatterySkill == 1) learnButton[4].SetActive(false);
            else                     learnButton[4].SetActive(true);
        }
        else
        {
            if (player.WoodSkill == 1 && player.FoodSkill == 1 && player.ElectroSkill == 1) learnButton[4].SetActive(false);
            else                     learnButton[4].SetActive(true);
        }

        // A work button appears only once its skill reaches MinLevelToShowSkill, and the matching
        // learn bar is refilled only in that case.
        if (player.WoodSkill >= GamePlayerSettings.MinLevelToShowSkill)
        {
            workButton[0].SetActive(true);
            learnWoodProgress.fillAmount = player.WoodSkill;
        }
        else
        {
            workButton[0].SetActive(false);
        }

        if (player.FoodSkill >= GamePlayerSettings.MinLevelToShowSkill)
        {
            workButton[1].SetActive(true);
            learnFoodProgress.fillAmount = player.FoodSkill;
        }
        else
        {
            workButton[1].SetActive(false);
        }

        if (player.ElectroSkill >= GamePlayerSettings.MinLevelToShowSkill)
        {
            workButton[2].SetActive(true);
            learnElectroProgress.fillAmount = player.ElectroSkill;
        }
        else
        {
            workButton[2].SetActive(false);
        }

        // Battery controls appear only after the battery container is unlocked; before that, both
        // the learn and the work button are forced off.
        if (GameManager.BatteryContainer.IsUnlocked)
        {
            if (player.BatterySkill < 1)
            {
                // This only switches the button on while the skill is below 1; once the skill
                // reaches 1, this branch leaves it in whatever state it had.
                learnBatteryButton.SetActive(true);
            }
            if (player.BatterySkill >= GamePlayerSettings.MinLevelToShowSkill)
            {
                workButton[3].SetActive(true);
            }
            else
            {
                workButton[3].SetActive(false);
            }
            learnBatteryProgress.fillAmount = player.BatterySkill;
        }
        else
        {
            learnBatteryButton.SetActive(false);
            workButton[3].SetActive(false);
        }

        
        // Need and work bars are refreshed on every open frame whether or not their section is
        // showing.
        eatProgress.fillAmount = player.EatLevel;
        restProgress.fillAmount = player.RestLevel;

        // SetWorkButtonImage copies these fills earlier in Update, so the work button's max bar
        // shows the value set on the previous frame; moving these lines changes that.
        workWoodProgress.fillAmount = player.WoodSkill;
        workFoodProgress.fillAmount = player.FoodSkill;
        workElectroProgress.fillAmount = player.ElectroSkill;
        workBatteryProgress.fillAmount = player.BatterySkill;
    }

    /// <summary>
    /// Turns on exactly one marker for the group the current action belongs to; dump actions count
    /// as work, and any action outside the listed cases turns all four markers off.
    /// </summary>
    private void SetMarkerImage()
    {
        switch (player.CurrentAction)
        {
            case Player.Action.WorkWood:
            case Player.Action.DumpWood:
            case Player.Action.WorkFood:
            case Player.Action.DumpFood:
            case Player.Action.WorkElectro:
            case Player.Action.DumpElectro:
            case Player.Action.WorkBattery:
                workMarker.enabled = true;
                restMarker.enabled = false;
                eatMarker.enabled = false;
                learnMarker.enabled = false;
                break;
            case Player.Action.Rest:
                workMarker.enabled = false;
                restMarker.enabled = true;
                eatMarker.enabled = false;
                learnMarker.enabled = false;
                break;
            case Player.Action.Eat:
                workMarker.enabled = false;
                restMarker.enabled = false;
                eatMarker.enabled = true;
                learnMarker.enabled = false;
                break;
            case Player.Action.LearnFood:
            case Player.Action.LearnWood:
            case Player.Action.LearnElectro:
            case Player.Action.LearnBattery:
                workMarker.enabled = false;
                restMarker.enabled = false;
                eatMarker.enabled = false;
                learnMarker.enabled = true;
                break;
            default:
                workMarker.enabled = false;
                restMarker.enabled = false;
                eatMarker.enabled = false;
                learnMarker.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Sets the work button to the current resource: the carried amount as a fraction of capacity
    /// goes on the progress bar (capacity 10 and woodCount 4 give 0.4, and InverseLerp clamps it to
    /// 0 to 1), and the skill bar value goes on the max bar.
    /// </summary>
    private void SetWorkButtonImage()
    {
        switch (player.CurrentAction)
        {
            case Player.Action.WorkWood:
            case Player.Action.DumpWood:
                workButtonImage.sprite = w_wood;
                workButtonProgress.SetActive(true);
                workButtonProgressImage.fillAmount = Mathf.InverseLerp(0, GamePlayerSettings.MaxResourcesCapacity, player.woodCount);
                workButtonProgressMaxImage.fillAmount = workWoodProgress.fillAmount;
                break;
            case Player.Action.WorkFood:
            case Player.Action.DumpFood:
                workButtonImage.sprite = w_food;
                workButtonProgress.SetActive(true);
                workButtonProgressImage.fillAmount = Mathf.InverseLerp(0, GamePlayerSettings.MaxResourcesCapacity, player.foodCount);
                workButtonProgressMaxImage.fillAmount = workFoodProgress.fillAmount;
                break;
            case Player.Action.WorkElectro:
            case Player.Action.DumpElectro:
                workButtonImage.sprite = w_electro;
                workButtonProgress.SetActive(true);
                workButtonProgressImage.fillAmount = Mathf.InverseLerp(0, GamePlayerSettings.MaxResourcesCapacity, player.electroCount);
                workButtonProgressMaxImage.fillAmount = workElectroProgress.fillAmount;
                break;
            // Battery work has no carried-count bar, so the progress object is hidden; only the
            // max image is updated, straight from BatterySkill.
            case Player.Action.WorkBattery:
                workButtonImage.sprite = w_battery;
                workButtonProgress.SetActive(false);
                workButtonProgressMaxImage.fillAmount = player.BatterySkill;
                break;
            default:
                workButtonImage.sprite = work;
                workButtonProgress.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// While learning, the learn button shows that skill's sprite and its current level as fill;
    /// any other action restores the plain learn sprite with no bar.
    /// </summary>
    private void SetLearnButtonImage()
    {
        switch (player.CurrentAction)
        {
            case Player.Action.LearnWood:
                learnButtonImage.sprite = l_wood;
                learnButtonProgress.SetActive(true);
                learnButtonProgressImage.fillAmount = player.WoodSkill;
                break;
            case Player.Action.LearnFood:
                learnButtonImage.sprite = l_food;
                learnButtonProgress.SetActive(true);
                learnButtonProgressImage.fillAmount = player.FoodSkill;
                break;
            case Player.Action.LearnElectro:
                learnButtonImage.sprite = l_electro;
                learnButtonProgress.SetActive(true);
                learnButtonProgressImage.fillAmount = player.ElectroSkill;
                break;
            case Player.Action.LearnBattery:
                learnButtonImage.sprite = l_battery;
                learnButtonProgress.SetActive(true);
                learnButtonProgressImage.fillAmount = player.BatterySkill;
                break;
            default:
                learnButtonImage.sprite = learn;
                learnButtonProgress.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Switches the avatar to the glitch material while the player's glitch is active; null puts
    /// back the Image's default UI material.
    /// </summary>
    private void SetAvatarGlitch()
    {
        if (player.GlitchController.glitchActive)
        {
            avatar.material = glitchMaterial;
        }
        else
        {
            avatar.material = null;
        }
    }

    /// <summary>
    /// Panel priority is dead, then fly-away once modules are repaired, then alive; exactly one of
    /// the three is active after each call.
    /// </summary>
    private void SetCanvasType()
    {
        if (player.isDead)
        {
            deadPanel.SetActive(true);

            alivePanel.SetActive(false);
            flyAwayPanel.SetActive(false);

            if (player.animationController.FaceLeft) deadPanelRect.anchoredPosition = deadPanelLeftPos;
            else deadPanelRect.anchoredPosition = deadPanelRightPos;

            // Survival mode shows the survival background and the revive button; story mode shows
            // its own background and offers no revive.
            if (SaveManager.Instance.SaveData.gameData.survivalMode == true)
            {
                int diamons = IAPManager.Instance.diamondsNumber;

                deadBgSurvival.SetActive(true);
                deadBgStory.SetActive(false);

                reviveButton.SetActive(true);
            }
            else
            {
                deadBgSurvival.SetActive(false);
                deadBgStory.SetActive(true);

                reviveButton.SetActive(false);
            }
        }
        else if (GameManager.ModulesRepaired)
        {
            deadPanel.SetActive(false);

            alivePanel.SetActive(false);
            flyAwayPanel.SetActive(true);
        }
        else
        {
            deadPanel.SetActive(false);

            alivePanel.SetActive(true);
            flyAwayPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Packs the active work buttons from the left: with buttonWidth 100 and only buttons 0 and 2
    /// active, they land at x 0 and 100; inactive buttons keep their old position.
    /// </summary>
    private void SortWork()
    {
        float tempPos = 0f;

        for (int i = 0; i < workButton.Length; i++)
        {
            if (workButton[i].activeSelf == true)
            {
                workButtonPosition[i].anchoredPosition = new Vector2(tempPos, workButtonPosition[i].anchoredPosition.y);
                tempPos += buttonWidth;

            }
        }
    }

    /// <summary>
    /// Section hover only responds when zoomed in. Entering work shows the work section, hides
    /// learn and clears the learn flag at once; leaving starts the delayed hide.
    /// </summary>
    void ISelectableWork.ElementEnterWork(bool enter)
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            if (enter)
            {
                mouseOnWorkPanel = true;
                mouseOnLearnPanel = false;
                // Cancels the sections' pending hide timers so that moving from learn to work
                // doesn't close the section that was just opened; the container's and the canvas's
                // timers run on.
                StopCoroutine("HideWorkPanelRoutine");
                StopCoroutine("HideLearnPanelRoutine");
                workSection.SetActive(true);
                learnSection.SetActive(false);
            }
            else
            {
                // Started by name so that the StopCoroutine calls by the same name can cancel it
                // if the pointer comes back within the delay.
                StartCoroutine("HideWorkPanelRoutine");
            }
        }
    }


    /// <summary>
    /// Mirror of the work handler, with the roles of the two sections swapped.
    /// </summary>
    void ISelectableLearn.ElementEnterLearn(bool enter)
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            if (enter)
            {
                mouseOnLearnPanel = true;
                mouseOnWorkPanel = false;
                StopCoroutine("HideWorkPanelRoutine");
                StopCoroutine("HideLearnPanelRoutine");
                workSection.SetActive(false);
                learnSection.SetActive(true); 
            }
            else
            {
                StartCoroutine("HideLearnPanelRoutine");
            }
        }
    }

    /// <summary>
    /// The action button flag follows the pointer directly, with no delay and no zoom check.
    /// </summary>
    void ISelectableActionButton.ElementEnterButton(bool enter)
    {
        mouseOnActionButton = enter;
    }

    /// <summary>
    /// After the delay, hides the work section and drops its flag unless a StopCoroutine call
    /// cancelled the routine first.
    /// </summary>
    IEnumerator HideWorkPanelRoutine()
    {
        yield return new WaitForSeconds(hideUIdeley);
        workSection.SetActive(false);
        mouseOnWorkPanel = false;
    }

    IEnumerator HideLearnPanelRoutine()
    {
        yield return new WaitForSeconds(hideUIdeley);
        learnSection.SetActive(false);
        mouseOnLearnPanel = false;
    }

    /// <summary>
    /// Clears the canvas flag 0.45 s after the pointer leaves; the next Update then hides the popup
    /// if no other flag is set.
    /// </summary>
    IEnumerator HideCanvasRoutine()
    {
        yield return new WaitForSeconds(hideUIdeley * 1.5f);
        mouseOnCanvas = false;
    }


    void ISelectableSprite.ElementEnterSprite(bool enter)
    {
        EnterContainer(enter);
    }
    /// <summary>
    /// A click on the sprite opens the popup just as a hover does.
    /// </summary>
    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer(true);
    }
    /// <summary>
    /// Only acts while zoomed in. Entering opens the popup through OpenUI; leaving clears the
    /// container flag after 0.15 s.
    /// </summary>
    private void EnterContainer(bool enter)
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            if (enter)
            {
                OpenUI();
            }
            else
            {
                // StartCoroutine fails on an inactive object, so the leave timer is started only
                // while the popup is in the hierarchy.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine("MouseLeaveContainerRoutine");
                }
            }
        }
    }

    /// <summary>
    /// Entering the canvas cancels its pending hide timer and makes sure the popup is active.
    /// Leaving drops both section flags at once and starts the canvas timer.
    /// </summary>
    void ISelectableCanvas.ElementEnterCanvas(bool enter)
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            if (enter)
            {
                StopCoroutine("HideCanvasRoutine");
                mouseOnCanvas = true;
                gameObject.SetActive(true);
            }
            else
            {
                mouseOnWorkPanel = false;
                mouseOnLearnPanel = false;
                StartCoroutine("HideCanvasRoutine");
            }
        }
    }

    /// <summary>
    /// Refuses to open once the body has been eaten or buried. The opening sound plays only if the
    /// popup was hidden, and any pending container-leave timer is cancelled.
    /// </summary>
    void OpenUI()
    {
        if (!deadActionPerformed)
        {
            mouseTrigger.localPosition = new Vector3(0, 0, -0.1f);
            mouseOnContainer = true;
            if (!gameObject.activeSelf) AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);
            StopCoroutine("MouseLeaveContainerRoutine");
            gameObject.SetActive(true);
        }
    }
    IEnumerator MouseLeaveContainerRoutine()
    {
        yield return new WaitForSeconds(hideUIdeley * 0.5f);
        mouseOnContainer = false;
    }

    public void FlyAway()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.FlyAway);
        HideCanvas();
    }

    /// <summary>
    /// Hides the alive panel, then leaves the kill confirmation to whatever handles
    /// OnKillPopupShow, passing it this player.
    /// </summary>
    public void Kill()
    {
        alivePanel.SetActive(false);

        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        ApplicationEvents.OnKillPopupShow.Invoke(player);
        HideCanvas();
    }

    /// <summary>
    /// Set by EatBody and BurryBody; no code here clears it, so once set, OpenUI no longer opens
    /// this popup.
    /// </summary>
    bool deadActionPerformed = false;
    public void EatBody()
    {
        deadActionPerformed = true;
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.EatBody();
        GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.bonAppetit);
        HideCanvas();
    }
    public void BurryBody()
    {
        deadActionPerformed = true;
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.BurryBody();
        GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.undertaker);
        HideCanvas();
    }

    /// <summary>
    /// Revive itself is not done here; the revive popup event gets the player.
    /// </summary>
    public void Revive()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        ApplicationEvents.OnRevivePopupShow.Invoke(player);
        HideCanvas();
    }

    public void Wait()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.Wait);
        HideCanvas();
    }
    public void Eat()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.Eat);
        HideCanvas();
    }
    public void Rest()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.Rest);
        HideCanvas();
    }

    /// <summary>
    /// Wood, food and electro work go through the Player's Choose methods, while battery work sets
    /// the action directly.
    /// </summary>
    public void WorkWood()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.ChooseWood();
        HideCanvas();
    }
    public void WorkFood()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.ChooseFood();
        HideCanvas();
    }
    public void WorkElectro()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.ChooseElectro();
        HideCanvas();
    }
    public void WorkBattery()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.WorkBattery);
        HideCanvas();
    }

    public void LearnWood()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.LearnWood);
        HideCanvas();
    }
    public void LearnFood()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.LearnFood);
        HideCanvas();
    }
    public void LearnElectro()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.LearnElectro);
        HideCanvas();
    }
    public void LearnBattery()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
        player.SetAction(Player.Action.LearnBattery);
        HideCanvas();
    }

    /// <summary>
    /// Stops all timers before it clears the flags, so a pending routine can't change a flag after
    /// the reset. Deactivating the object also triggers OnDisable, and OnHide is raised last, after
    /// the sections are closed.
    /// </summary>
    public void HideCanvas()
    {
        mouseTrigger.localPosition = Vector3.zero;
        StopAllCoroutines();
        player.guiOpen = false;
        mouseOnLearnPanel = false;
        mouseOnWorkPanel = false;
        mouseOnCanvas = false;
        mouseOnActionButton = false;
        mouseOnContainer = false;
        gameObject.SetActive(false);
        workSection.SetActive(false);
        learnSection.SetActive(false);
        OnHide.Invoke();
    }

    /// <summary>
    /// Gives keyboard or gamepad focus to the first control of whichever panel is showing, with the
    /// dead panel as the fallback; it always reports success.
    /// </summary>
    bool ISelectableCanvas.SetFocus()
    {
        if (alivePanel.activeSelf)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(aliveFirstToSelect.gameObject);
        }
        else if (flyAwayPanel.activeSelf)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(flyAwayFirstToSelect.gameObject);
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(deadFirstToSelect.gameObject);
        }
        return true;
    }
}
