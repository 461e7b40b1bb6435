/*
 * Shows one-time tutorial popups and remembers in PlayerPrefs which ones the player has seen. The
 * first three steps come from a coroutine that fires them at fixed offsets after the game's start
 * hour; the rest come from feel-bad and notification events subscribed in Awake. Every request
 * goes through SetTutorialStep, which skips steps already learned. Otherwise it marks the step
 * learned through SetMagneticViewport, shows only the matching viewport, pauses the game at normal
 * speed or faster and opens the popup. The static Learn properties cache each flag in a
 * three-state int, so PlayerPrefs is read at most once until reset.
 */
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public enum Step { None, Navigation, Resources, Character, ColdOutside, BadCondition, PowerplantBroken, ObjectBroken, Upgrade, ColdInside }

    [SerializeField]
    TutorialPopup tutorialPopup;

    /// <summary>
    /// There is one viewport per step. SetMagneticViewport enables exactly one of them and hands it
    /// to the popup's magnetic scroll, so every field must be assigned.
    /// </summary>
    [SerializeField]
    RectTransform vpNavi, vpReso, vpChar, vpColdOut, vpBadCond, vpPowerpl, vpObjBrok, vpUpgr, vpColdIns;

    /// <summary>
    /// Fallback wait for the flow loop, used at start and while game speed is zero.
    /// </summary>
    WaitForSeconds deley = new WaitForSeconds(0.3f);

    /// <summary>
    /// Cached trigger times for the three automatic steps; zero means not yet computed.
    /// </summary>
    float t1, t2, t3;
    /// <summary>
    /// Set when the step passes the learned check and is shown in this session; the flow loop
    /// requests a step only while its flag is false.
    /// </summary>
    bool step1Done;
    bool step2Done;
    bool step3Done;

    /// <summary>
    /// Updated on every accepted request, even when the step turns out to be learned already, so a
    /// repeated request for the same step is ignored.
    /// </summary>
    public Step currentStep = Step.None;

    /// <summary>
    /// PlayerPrefs keys, one per learnable step; Step.None has none.
    /// </summary>
    static readonly string PREF_NAV = "tutNav";
    static readonly string PREF_RES = "tutRes";
    static readonly string PREF_CHAR = "tutCh";
    static readonly string PREF_COL_IN = "tutCI";
    static readonly string PREF_COL_OUT = "tutCO";
    static readonly string PREF_BAD_COND = "tutBad";
    static readonly string PREF_POWER = "tutPow";
    static readonly string PREF_OBJ = "tutObj";
    static readonly string PREF_UPGRADE = "tutUpg";
    /// <summary>
    /// Three-state cache shared by all instances: 2 means not yet read from PlayerPrefs, 0 means
    /// not learned and 1 means learned. ResetTutorial puts every one back to 2.
    /// </summary>
    static int m_learnNavigation = 2;
    static int m_learnResources = 2;
    static int m_learnCharacter = 2;
    static int m_learnColdOutside = 2;
    static int m_learnBadCondition = 2;
    static int m_learnPowerplantBroken = 2;
    static int m_learnObjectBroken = 2;
    static int m_learnUpgrade = 2;
    static int m_learnColdInside = 2;

    /// <summary>
    /// With a start hour of 8, step 1 falls at 8*60+30 = 510, step 2 at 600 and step 3 at 660. The
    /// value is fixed on first read, so a later change of the start hour is not picked up.
    /// </summary>
    float OccurTimeStep1
    {
        get
        {
            if (t1 == 0)
                t1 = TimeSettings.GameStartHour * 60f + 30f;

            return t1;
        }
    }

    float OccurTimeStep2
    {
        get
        {
            if (t2 == 0)
                t2 = TimeSettings.GameStartHour * 60f + 120f;

            return t2;
        }
    }

    float OccurTimeStep3
    {
        get
        {
            if (t3 == 0)
                t3 = TimeSettings.GameStartHour * 60f + 180f;

            return t3;
        }
    }

    /// <summary>
    /// The first read pulls the flag from PlayerPrefs and defaults to 0 (not learned) when the key
    /// is absent; any stored nonzero value reads as true.
    /// </summary>
    public static bool LearnNavigation
    {
        get
        {
            if (m_learnNavigation == 2)
                m_learnNavigation = PlayerPrefs.GetInt(PREF_NAV, 0);

            if (m_learnNavigation == 0)
                return false;

            return true;
        }

        // The cache and the stored key are updated together, so later reads need not touch
        // PlayerPrefs.
        set
        {
            if (value == true)
                m_learnNavigation = 1;
            else
                m_learnNavigation = 0;

            PlayerPrefs.SetInt(PREF_NAV, m_learnNavigation);
        }
    }
    /// <summary>
    /// Same three-state pattern as LearnNavigation, backed by PREF_RES.
    /// </summary>
    public static bool LearnResources
    {
        get
        {
            if (m_learnResources == 2)
                m_learnResources = PlayerPrefs.GetInt(PREF_RES, 0);

            if (m_learnResources == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnResources = 1;
            else
                m_learnResources = 0;

            PlayerPrefs.SetInt(PREF_RES, m_learnResources);
        }
    }
    /// <summary>
    /// Same pattern, backed by PREF_CHAR; set when the character step is shown.
    /// </summary>
    public static bool LearnCharacter
    {
        get
        {
            if (m_learnCharacter == 2)
                m_learnCharacter = PlayerPrefs.GetInt(PREF_CHAR, 0);

            if (m_learnCharacter == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnCharacter = 1;
            else
                m_learnCharacter = 0;

            PlayerPrefs.SetInt(PREF_CHAR, m_learnCharacter);
        }
    }
    /// <summary>
    /// Same pattern, backed by PREF_COL_OUT for the cold-outside step.
    /// </summary>
    public static bool LearnColdOutside
    {
        get
        {
            if (m_learnColdOutside == 2)
                m_learnColdOutside = PlayerPrefs.GetInt(PREF_COL_OUT, 0);

            if (m_learnColdOutside == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnColdOutside = 1;
            else
                m_learnColdOutside = 0;

            PlayerPrefs.SetInt(PREF_COL_OUT, m_learnColdOutside);
        }
    }
    /// <summary>
    /// Same pattern, backed by PREF_BAD_COND for the bad-condition step.
    /// </summary>
    public static bool LearnBadCondition
    {
        get
        {
            if (m_learnBadCondition == 2)
                m_learnBadCondition = PlayerPrefs.GetInt(PREF_BAD_COND, 0);

            if (m_learnBadCondition == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnBadCondition = 1;
            else
                m_learnBadCondition = 0;

            PlayerPrefs.SetInt(PREF_BAD_COND, m_learnBadCondition);
        }
    }
    /// <summary>
    /// Same pattern, backed by PREF_POWER for the broken power plant step.
    /// </summary>
    public static bool LearnPowerplantBroken
    {
        get
        {
            if (m_learnPowerplantBroken == 2)
                m_learnPowerplantBroken = PlayerPrefs.GetInt(PREF_POWER, 0);

            if (m_learnPowerplantBroken == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnPowerplantBroken = 1;
            else
                m_learnPowerplantBroken = 0;

            PlayerPrefs.SetInt(PREF_POWER, m_learnPowerplantBroken);
        }
    }
    /// <summary>
    /// Same pattern, backed by PREF_OBJ for the broken object step.
    /// </summary>
    public static bool LearnObjectBroken
    {
        get
        {
            if (m_learnObjectBroken == 2)
                m_learnObjectBroken = PlayerPrefs.GetInt(PREF_OBJ, 0);

            if (m_learnObjectBroken == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnObjectBroken = 1;
            else
                m_learnObjectBroken = 0;

            PlayerPrefs.SetInt(PREF_OBJ, m_learnObjectBroken);
        }
    }
    /// <summary>
    /// Same pattern, backed by PREF_UPGRADE for the upgrade step.
    /// </summary>
    public static bool LearnUpgrade
    {
        get
        {
            if (m_learnUpgrade == 2)
                m_learnUpgrade = PlayerPrefs.GetInt(PREF_UPGRADE, 0);

            if (m_learnUpgrade == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnUpgrade = 1;
            else
                m_learnUpgrade = 0;

            PlayerPrefs.SetInt(PREF_UPGRADE, m_learnUpgrade);
        }
    }
    /// <summary>
    /// Same pattern, backed by PREF_COL_IN; also checked directly in HandleNotification.
    /// </summary>
    public static bool LearnColdInside
    {
        get
        {
            if (m_learnColdInside == 2)
                m_learnColdInside = PlayerPrefs.GetInt(PREF_COL_IN, 0);

            if (m_learnColdInside == 0)
                return false;

            return true;
        }

        set
        {
            if (value == true)
                m_learnColdInside = 1;
            else
                m_learnColdInside = 0;

            PlayerPrefs.SetInt(PREF_COL_IN, m_learnColdInside);
        }
    }

    static TutorialManager s_Instance;
    /// <summary>
    /// Found lazily in the scene on first use and then cached. HandleNotification routes its calls
    /// through this rather than the receiving instance.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = FindObjectOfType<TutorialManager>();

            return s_Instance;
        }
    }

    /// <summary>
    /// These subscriptions are removed in OnDestroy; the two must stay matched so a destroyed
    /// manager is not called by the static events.
    /// </summary>
    void Awake()
    {
        ApplicationEvents.OnFeelBad += OnBadCondition;
        ApplicationEvents.OnNotification += HandleNotification;
    }

    void Start()
    {
        StartCoroutine(TutorialFlowRoutine());
    }

    /// <summary>
    /// Reading each property forces its cache to load from PlayerPrefs, and the results are
    /// discarded. LearnUpgrade is not read here and loads on its first use.
    /// </summary>
    public static void LoadPrefs()
    {
        bool temp = LearnBadCondition;
        temp = LearnCharacter;
        temp = LearnColdInside;
        temp = LearnColdOutside;
        temp = LearnNavigation;
        temp = LearnObjectBroken;
        temp = LearnPowerplantBroken;
        temp = LearnResources;
    }

    /// <summary>
    /// Requests the power-plant step only when power is lost; a false argument does nothing.
    /// </summary>
    void HandleNoEnergy(bool noPower)
    {
        if (noPower)
        {
            SetTutorialStep(Step.PowerplantBroken);
        }
    }

    /// <summary>
    /// Only the change to feeling bad triggers the step; the player argument is not used.
    /// </summary>
    void OnBadCondition(Player player, bool feelsBad)
    {
        if (feelsBad)
        {
            SetTutorialStep(Step.BadCondition);
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        ApplicationEvents.OnFeelBad -= OnBadCondition;
        ApplicationEvents.OnNotification -= HandleNotification;
    }

    /// <summary>
    /// Exposed in the inspector's context menu so stored progress can be cleared from the editor.
    /// </summary>
    [ContextMenu("ResetTutorial")]
    public void Reset()
    {
        ResetTutorial();
    }

    public static void ResetTutorial()
    {
        // Deleting the keys and saving clears stored progress on disk.
        PlayerPrefs.DeleteKey(PREF_BAD_COND);
        PlayerPrefs.DeleteKey(PREF_CHAR);
        PlayerPrefs.DeleteKey(PREF_COL_IN);
        PlayerPrefs.DeleteKey(PREF_COL_OUT);
        PlayerPrefs.DeleteKey(PREF_NAV);
        PlayerPrefs.DeleteKey(PREF_OBJ);
        PlayerPrefs.DeleteKey(PREF_POWER);
        PlayerPrefs.DeleteKey(PREF_RES);
        PlayerPrefs.DeleteKey(PREF_UPGRADE);
        PlayerPrefs.Save();

        // Resetting the caches to 2 makes LoadPrefs read them again. With the keys gone, every
        // flag comes back as 0 (not learned).
        m_learnBadCondition = 2;
        m_learnCharacter = 2;
        m_learnColdInside = 2;
        m_learnColdOutside = 2;
        m_learnNavigation = 2;
        m_learnObjectBroken = 2;
        m_learnPowerplantBroken = 2;
        m_learnResources = 2;
        m_learnUpgrade = 2;

        LoadPrefs();
    }

    /// <summary>
    /// Maps shown notifications onto steps; hidden notifications and other types do nothing.
    /// </summary>
    void HandleNotification(NotificationManager.Type notification, bool show)
    {
        switch (notification)
        {
            case NotificationManager.Type.ColdShelter:
                {
                    // The cold-shelter tutorial appears only while it is not yet learned and
                    // average shelter heat is below 0.45. For example, 0.4 triggers it but 0.5
                    // does not.
                    if (show && GameManager.AvarageShelterHeat < 0.45f && !LearnColdInside)
                    {
                        Instance.SetTutorialStep(Step.ColdInside);
                    }
                    break;
                }
            case NotificationManager.Type.ColdOutside:
                {
                    if (show)
                    {
                        Instance.SetTutorialStep(Step.ColdOutside);
                    }
                    break;
                }
            case NotificationManager.Type.NoPower:
                {
                    if (show)
                    {
                        Instance.SetTutorialStep(Step.PowerplantBroken);
                    }
                    break;
                }
        }
    }

    IEnumerator TutorialFlowRoutine()
    {
        // Short initial wait before the loop starts checking game time.
        yield return deley;

        
        // Runs until game time reaches 120 past step 3; with start hour 8 that is 660+120 = 780.
        // Each pass requests every step whose time has passed and which has not been shown, so a
        // missed moment is caught on a later pass.
        while (GameManager.GameTime < OccurTimeStep3 + 120f)
        {
            if (currentStep != Step.Navigation && !step1Done && GameManager.GameTime > OccurTimeStep1)
                SetTutorialStep(Step.Navigation);

            if (currentStep != Step.Resources && !step2Done && GameManager.GameTime > OccurTimeStep2)
                SetTutorialStep(Step.Resources);

            if (currentStep != Step.Character && !step3Done && GameManager.GameTime > OccurTimeStep3)
                SetTutorialStep(Step.Character);

            // The wait shrinks as game speed grows (speed 4 gives 0.25 s), so checks keep a steady
            // rate in game time. Speed zero would divide by zero, so the fixed 0.3 s wait is used
            // instead.
            if (GameManager.GameSpeed > 0)
                yield return new WaitForSeconds(1f / GameManager.GameSpeed);
            else
                yield return deley;
        }

        Debug.Log("finish auto tutorial");
    }

    /// <summary>
    /// Converts a day and hour to a minute count: day 2, hour 6 gives 2*1440+360 = 3240.
    /// </summary>
    public float GetTime(int day, int hour)
    {
        return day * 24f * 60f + hour * 60f;
    }

    public void SetTutorialStep(Step step)
    {
        // A request for the current step returns at once, which stops events and the flow loop
        // from reopening the same popup.
        if (currentStep == step)
            return;

        // The step becomes current before the learned check, so a learned step still replaces
        // whatever step was current.
        currentStep = step;

        // Any step already learned returns here, before its done flag, viewport and popup are
        // touched. Step.None matches no case in either switch and goes straight to the pause and
        // popup.
        switch (step)
        {
            case Step.Navigation:
                if (LearnNavigation)
                    return;
                break;
            case Step.Resources:
                if (LearnResources)
                    return;
                break;
            case Step.Character:
                if (LearnCharacter)
                    return;
                break;
            case Step.ColdInside:
                if (LearnColdInside)
                    return;
                break;
            case Step.BadCondition:
                if (LearnBadCondition)
                    return;
                break;
            case Step.PowerplantBroken:
                if (LearnPowerplantBroken)
                    return;
                break;
            case Step.ObjectBroken:
                if (LearnObjectBroken)
                    return;
                break;
            case Step.Upgrade:
                if (LearnUpgrade)
                    return;
                break;
            case Step.ColdOutside:
                if (LearnColdOutside)
                    return;
                break;
        }

        // For a new step, the done flags stop the flow loop from asking again. SetMagneticViewport
        // records the step as learned, so it is not shown in later sessions.
        switch (step)
        {
            case Step.Navigation:
                step1Done = true;
                SetMagneticViewport(vpNavi, step);
                break;
            case Step.Resources:
                step2Done = true;
                SetMagneticViewport(vpReso, step);
                break;
            case Step.Character:
                step3Done = true;
                SetMagneticViewport(vpChar, step);
                break;
            case Step.ColdOutside:
                SetMagneticViewport(vpColdOut, step);
                break;
            case Step.BadCondition:
                SetMagneticViewport(vpBadCond, step);
                break;
            case Step.PowerplantBroken:
                SetMagneticViewport(vpPowerpl, step);
                break;
            case Step.ObjectBroken:
                SetMagneticViewport(vpObjBrok, step);
                break;
            case Step.Upgrade:
                SetMagneticViewport(vpUpgr, step);
                break;
            case Step.ColdInside:
                SetMagneticViewport(vpColdIns, step);
                break;
        }

        // The game is paused only when running at normal speed or faster; slower speeds are left
        // as they are.
        if (GameManager.GameSpeed >= TimeSettings.NormalGameSpeed)
        {
            GameUiView.Instance.PauseGame();
        }

        // The popup opens only after its viewport has been assigned and enabled.
        tutorialPopup.ShowPopup(step);
    }

    void SetMagneticViewport(RectTransform view, Step step)
    {
        // Each case hands the popup's scroll its viewport and stores the step's learned flag. It
        // then enables only that step's viewport and disables the other eight.
        switch (step)
        {
            case Step.Navigation:
                // For every call made from SetTutorialStep, view and the matching field are the
                // same object.
                tutorialPopup.magneticScroll.viewport = view;
                LearnNavigation = true;
                vpNavi.gameObject.SetActive(true);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(false);
                break;

            case Step.Resources:
                tutorialPopup.magneticScroll.viewport = view;
                LearnResources = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(true);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(false);
                break;

            case Step.Character:
                tutorialPopup.magneticScroll.viewport = view;
                LearnCharacter = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(true);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(false);
                break;

            case Step.ColdInside:
                tutorialPopup.magneticScroll.viewport = view;
                LearnColdInside = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(true);
                break;

            case Step.BadCondition:
                tutorialPopup.magneticScroll.viewport = view;
                LearnBadCondition = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(true);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(false);
                break;

            case Step.PowerplantBroken:
                tutorialPopup.magneticScroll.viewport = view;
                LearnPowerplantBroken = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(true);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(false);
                break;

            case Step.ObjectBroken:
                tutorialPopup.magneticScroll.viewport = view;
                LearnObjectBroken = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(true);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(false);
                break;

            case Step.Upgrade:
                tutorialPopup.magneticScroll.viewport = view;
                LearnUpgrade = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(false);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(true);
                vpColdIns.gameObject.SetActive(false);
                break;

            case Step.ColdOutside:
                tutorialPopup.magneticScroll.viewport = view;
                LearnColdOutside = true;
                vpNavi.gameObject.SetActive(false);
                vpReso.gameObject.SetActive(false);
                vpChar.gameObject.SetActive(false);
                vpColdOut.gameObject.SetActive(true);
                vpBadCond.gameObject.SetActive(false);
                vpPowerpl.gameObject.SetActive(false);
                vpObjBrok.gameObject.SetActive(false);
                vpUpgr.gameObject.SetActive(false);
                vpColdIns.gameObject.SetActive(false);
                break;
        }
    }
}
