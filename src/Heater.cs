/*
 * Controls one heater that warms a section. While working it shows the on sprite, runs its
 * animation and eases the section's heat level up to 1. When broken, or when the furnace stops, it
 * shows the off sprite, freezes the animation and eases the heat down to 0.2. The heat level sets
 * the alpha of a fog overlay on the glass. A symmetry level of 1 or more breaks the heater, and a
 * repair spends electro and runs for a time proportional to that cost, measured against
 * GameManager.GameTime. State is loaded in Start from the save entry chosen by heaterIndex and
 * written back on ApplicationEvents.OnSave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
public class Heater : MonoBehaviour, IDamageable
{
    /// <summary>
    /// Index into the save data's Heater array; the inspector limits it to 0 to 3.
    /// </summary>
    [SerializeField, Range(0, 3)]
    private int heaterIndex;

    /// <summary>
    /// Both the electro deducted by Repair and the factor that, times TimeSettings.RepairFactor,
    /// sets the repair duration.
    /// </summary>
    [SerializeField]
    public int repairElectroCost;

    [SerializeField]
    private Sprite heaterON;

    [SerializeField]
    private Sprite heaterOFF;

    [SerializeField]
    private SpriteRenderer glassFog;

    /// <summary>
    /// Fraction of the repair done, computed as 1 minus remaining time over total time; it reaches
    /// 1 once GameTime passes repairFinishTime.
    /// </summary>
    [HideInInspector]
    public float repairProgress;

    private float repairStartTime;
    private float repairFinishTime;
    private SpriteRenderer heaterImage;
    private Animator heaterAnim;
    private bool m_isBroken;
    public bool isRepairing;
    private bool furnaceNotWorking;
    public float m_heatLevelInSection;
    private float targetHeatLevel;
    public float m_SymmetryLevel;
    /// <summary>
    /// Heat level the section fades to while the heater is off, and the level at which the glass
    /// fog is fully opaque.
    /// </summary>
    private readonly float minHeatLevel = 0.2f;
    private Color glassColor = Color.white;

    /// <summary>
    /// One WaitForEndOfFrame instance, reused by both coroutines on every frame.
    /// </summary>
    WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

    public float HeatLevelInSection
    {
        get
        {
            return m_heatLevelInSection;
        }

        set
        {
            // The value is clamped to 0–1 and the fog is redrawn on every assignment, including
            // each frame of a fade.
            m_heatLevelInSection = value;
            m_heatLevelInSection = Mathf.Clamp01(m_heatLevelInSection);
            SetGlassFog(m_heatLevelInSection);
        }
    }

    public bool IsBroken
    {
        get
        {
            return m_isBroken;
        }

        set
        {
            // The field is assigned before SetState so that PauseAnim inside it sees the new
            // broken state.
            m_isBroken = value;
            if (m_isBroken)
            {
                BreakManager.AddBrokenIDamagable(this);
                SetState(true);
            }
            else
            {
                BreakManager.RemoveBrokenIDamagable(this);
                // A repaired heater stays off while the furnace is down; HandleFurnaceState turns
                // it on when the furnace restarts.
                if (!furnaceNotWorking)
                {
                    SetState(false);
                }
            }
        }
    }

    public float SymmetryLevel
    {
        get
        {
            return m_SymmetryLevel;
        }

        set
        {
            m_SymmetryLevel = value;
            // Any value of 1 or more marks the heater broken; lower values leave IsBroken as it
            // is.
            if (SymmetryLevel >= 1)
            {
                IsBroken = true;
            }
        }
    }

    public float FixTime
    {
        get
        {
            return repairFinishTime;
        }
    }

    private void Awake()
    {
        heaterAnim = GetComponent<Animator>();
        heaterImage = GetComponent<SpriteRenderer>();
        ApplicationEvents.OnFurnaceNotWorking += HandleFurnaceState;
        ApplicationEvents.OnGamePause += PauseAnim;
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start()
    {
        // Heat is loaded before IsBroken, so the fade that the IsBroken setter starts begins from
        // the saved level. A saved symmetry of 1 or more sets IsBroken true again.
        HeatLevelInSection = SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].heatLevelInSection;
        IsBroken = SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].isBroken;
        SymmetryLevel = SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].symmetryLevel;

        isRepairing = SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].isRepairing;
        repairStartTime = SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].repairStartTime;
        repairFinishTime = SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].repairEndTime;
        // An unfinished repair resumes with its saved start and finish times, so progress is still
        // measured against GameManager.GameTime.
        if (isRepairing)
        {
            StartCoroutine("RepairRoutine");
        }
    }
    
    private void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].isRepairing = isRepairing;
        SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].repairStartTime = repairStartTime;
        SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].repairEndTime = repairFinishTime;
        SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].symmetryLevel = SymmetryLevel;
        SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].isBroken = IsBroken;
        SaveManager.Instance.SaveData.gameData.Heater[heaterIndex].heatLevelInSection = HeatLevelInSection;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnGamePause -= PauseAnim;
        ApplicationEvents.OnFurnaceNotWorking -= HandleFurnaceState;
        ApplicationEvents.OnSave -= HandleSaveData;
    }

    private void SetHeatLevelInSection(float targetLevel)
    {
        targetHeatLevel = targetLevel;
        // Stopping by name first keeps only one fade running; the new fade starts from whatever
        // level the old one reached.
        StopCoroutine("SetHeatLevelRoutine");
        StartCoroutine("SetHeatLevelRoutine");
    }

    private IEnumerator SetHeatLevelRoutine()
    {
        float time = TimeSettings.LerpDuration;
        // Cooling fades (target below 1) are slowed: tenfold on day 1 or earlier, and on later
        // days twofold on Medium and fourfold on Easy. Other difficulties, and warming to 1, use
        // the base duration. For example, with a base of 5, cooling on day 3 on Easy takes 20
        // units of timer.
        if (GameManager.Day <= 1 && targetHeatLevel < 1)
        {
            time *= 10;
        }
        else if (GameManager.Day > 1 && targetHeatLevel < 1)
        {
            if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Medium)
            {
                time *= 2;
            }
            else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Easy)
            {
                time *= 4;
            }
        }

        float timer = 0;
        float startingTemperature = HeatLevelInSection;

        while (timer <= time)
        {
            HeatLevelInSection = Mathf.Lerp(startingTemperature, targetHeatLevel,
                WeatherSettings.TemperatureChangeCurve.Evaluate(timer / time));
            // The timer advances in scaled game time, so the speed settings change how many real
            // seconds the fade takes.
            timer += TimeSettings.ChangeSectionTemperatureSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
            yield return deleyFrame;
        }

        // The loop can end short of the target, so the final value is set exactly.
        HeatLevelInSection = targetHeatLevel;
    }

    private void SetGlassFog(float heatLevel)
    {
        // Alpha maps heat 0.2 to 1 and heat 1 to 0; for heat 0.6 it is 1 - 0.4 / 0.8 = 0.5. The
        // value is read from HeatLevelInSection, which the setter has already clamped.
        glassColor.a = (1 - (HeatLevelInSection - minHeatLevel) / (1f - minHeatLevel));
        glassFog.color = glassColor;
    }

    public void Repair()
    {
        Debug.Log("repair");
        repairStartTime = GameManager.GameTime;
        // Duration scales with cost: with RepairFactor 10 and cost 3, the repair ends 30 units of
        // game time after it starts. The electro is deducted at once.
        repairFinishTime = repairStartTime + TimeSettings.RepairFactor * repairElectroCost;
        GameManager.ElectroContainer.ResourcesCount -= repairElectroCost;
        isRepairing = true;
        StartCoroutine("RepairRoutine");
    }

    private IEnumerator RepairRoutine()
    {
        // The loop waits a frame before each check and ends when completion clears isRepairing.
        while (isRepairing)
        {
            yield return deleyFrame;
            float diff = repairFinishTime - repairStartTime;
            float curDiff = repairFinishTime - GameManager.GameTime;
            // Equal to 1 - curDiff / diff; with start 100, finish 160 and GameTime 130 it gives
            // 0.5.
            repairProgress = (100 - curDiff * 100 / diff) / 100;

            if (repairProgress >= 1)
            {
                // Clearing IsBroken unregisters the heater from BreakManager and turns it back on
                // if the furnace is running; symmetry returns to 0.
                isRepairing = false;
                IsBroken = false;
                SymmetryLevel = 0;
                ApplicationEvents.OnWorldSpaceCanvasUpdate.Invoke();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_repairDone, gameObject.transform.position);
                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.handyman);
            }
        }
    }

    private void HandleFurnaceState(bool notWorking)
    {
        // Stored first so that a later repair knows whether the furnace is down.
        furnaceNotWorking = notWorking;
        if (notWorking)
        {
            SetState(true);
        }
        else if (!IsBroken)
        {
            // When the furnace restarts, only an unbroken heater turns back on.
            SetState(false);
        }
    }

    private void PauseAnim(bool pause)
    {
        if (pause)
        {
            heaterAnim.speed = 0;
        }
        else if (!IsBroken && !furnaceNotWorking)
        {
            // Resuming restores animation only for a working heater; a broken or unpowered heater
            // stays frozen.
            heaterAnim.speed = 1;
        }
    }

    private void SetState(bool notWorking)
    {
        if (notWorking)
        {
            heaterAnim.speed = 0;
            heaterImage.sprite = heaterOFF;
            // Off: fade the section down to minHeatLevel.
            SetHeatLevelInSection(minHeatLevel);
        }
        else
        {
            heaterImage.sprite = heaterON;
            heaterAnim.speed = 1;
            SetHeatLevelInSection(1); 
        }

        // With true this zeroes the speed again; with false it sets speed 1 only if the heater is
        // unbroken and the furnace is running.
        PauseAnim(notWorking);
    }
}
