/*
 * Runs the furnace's wood store, an upgradable container. Its wood burns down one unit at a time
 * against game time, a broken container stops the furnace, and repairs and upgrades run on timed
 * coroutines paid in electro. The ResourcesCount setter is the hub: it clamps the count, retargets
 * the animated wood-level indicator, starts or stops burning and raises the furnace-working event.
 * Each finished burn decrements the count, which re-enters the setter and starts the next unit.
 * Start restores all state from the save and resumes running jobs, and the save event writes the
 * state back.
 */
using System.Collections;
using UnityEngine;

public class WoodResourcesContainer : MonoBehaviour, IDamageable
{

    [SerializeField]
    private SpriteRenderer containerImage;
    [SerializeField]
    private Sprite[] upgradeSprite;

    /// <summary>
    /// Capacity per level, indexed by CurrentLevel; it needs an entry for every level up to
    /// maxLevel.
    /// </summary>
    [SerializeField]
    public int[] maxCapacityOnLevel;

    /// <summary>
    /// Per-level electro costs indexed by CurrentLevel; for upgrades, the entry is the cost of
    /// reaching the next level.
    /// </summary>
    [SerializeField]
    public int[] repairElectroCost;
    [SerializeField]
    public int[] nextUpgradeElectroCost;
    private bool m_isBroken;
    public bool isUpgrading;
    public bool isRepairing;

    [HideInInspector]
    public float repairProgress;
    [HideInInspector]
    public float upgradeProgress;

    private float repairStartTime;
    private float upgradeStartTime;
    private float repairFinishTime;
    private float upgradeFinishTime;
    [HideInInspector]
    public int maxLevel;

    [Header("Wood Related Properties")]
    [SerializeField]
    private Transform glass;
    [SerializeField]
    private Vector3[] glassScaleOnLevel;
    [SerializeField]
    private Transform woodLevel;
    [SerializeField]
    private float minWoodLevelY;
    [SerializeField]
    private float maxWoodLevelY;

    int m_resourcesCount;
    private Vector3 currentLevelPosition;
    /// <summary>
    /// Handle of the running BurnWoodRoutine, so it can be stopped before a restart and only one
    /// burn is active at a time.
    /// </summary>
    Coroutine burnRoutine;

    public int ResourcesCount
    {
        get
        {
            return m_resourcesCount;
        }
        set
        {
            m_resourcesCount = value;

            if (m_resourcesCount < 0)
            {
                m_resourcesCount = 0;
            }
            else if (m_resourcesCount > MaxCapacityOnCurrentLevel)
            {
                m_resourcesCount = MaxCapacityOnCurrentLevel;
            }

            // Height is set against the top level's capacity, not the current one, so the
            // indicator shows the absolute amount of wood.
            resourcesLevelTargetY = Mathf.Lerp(minWoodLevelY, maxWoodLevelY, GetCurrentResourcesProgress());

            // A routine that is already running reads the new target on its next step, so a second
            // one is never started.
            if (!resourcesLevelRoutineStarted)
            {
                StartCoroutine("ResourcesLevelRoutine");
            }

            // At zero the burn stops and the furnace is reported as not working.
            if (m_resourcesCount == 0)
            {
                if (burnRoutine != null)
                {
                    StopCoroutine(burnRoutine);
                }
                burnWoodRoutineStarted = false;
                ApplicationEvents.OnFurnaceNotWorking.Invoke(true);
            }

            // Burning starts only when there is wood, the container works and no burn is running.
            if (m_resourcesCount>0 && !IsBroken && !burnWoodRoutineStarted)
            {
                ApplicationEvents.OnFurnaceNotWorking.Invoke(false);
                if (burnRoutine != null)
                {
                    StopCoroutine(burnRoutine);
                }
                burnRoutine = StartCoroutine("BurnWoodRoutine");
            }
            ApplicationEvents.OnResourcesUIupdate.Invoke();
        }
    }

    private bool burnWoodRoutineStarted;

    public bool IsBroken
    {
        get
        {
            return m_isBroken;
        }

        set
        {
            m_isBroken = value;
            if (m_isBroken)
            {
                // Breaking registers this container with BreakManager and reports the furnace as
                // not working.
                BreakManager.AddBrokenIDamagable(this);
                ApplicationEvents.OnFurnaceNotWorking.Invoke(true);
            }
            else
            {
                BreakManager.RemoveBrokenIDamagable(this);
                // When repaired, burning resumes at once if any wood is left.
                if (ResourcesCount>0)
                {
                    ApplicationEvents.OnFurnaceNotWorking.Invoke(false);
                    if (burnRoutine != null)
                    {
                        StopCoroutine(burnRoutine);
                    }
                    burnRoutine = StartCoroutine("BurnWoodRoutine");
                }

            }
            
        }
    }

    private float m_SymmetryLevel;

    public float SymmetryLevel
    {
        get
        {
            return m_SymmetryLevel;
        }

        set
        {
            m_SymmetryLevel = value;
            // A level of 1 or more breaks the container; the repair routine resets it to 0.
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

    public int MaxCapacityOnCurrentLevel
    {
        get
        {
            return maxCapacityOnLevel[CurrentLevel];
        }
    }

    public int FreeSpace
    {
        get
        {
            return maxCapacityOnLevel[CurrentLevel] - ResourcesCount;
        }
    }

    public int MaxCapacityTotal
    {
        get
        {
            return maxCapacityOnLevel[maxLevel];
        }
    }


    public int BurningTime
    {
        get
        {
            // Total burn minutes of the stock, divided by 60 and truncated: 7 wood at 25 minutes
            // each gives 175 / 60, so 2. It uses the base minutes without the difficulty stretch
            // applied in BurnWoodRoutine.
            return (int)(ResourcesCount * TimeSettings.MinutesOnOneWood / 60);
        }
    }

    public int CurrentLevel
    {
        get
        {
            return m_currentLevel;
        }
        set
        {
            m_currentLevel = value;
            // Each level change swaps the sprite and the glass scale, so upgradeSprite and
            // glassScaleOnLevel need an entry for each level.
            ChangeSprite(m_currentLevel);
        }
    }

    private int m_currentLevel;
    WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();
    private float resourcesLevelTargetY;
    private bool resourcesLevelRoutineStarted;


    void Awake ()
    {
        maxLevel = upgradeSprite.Length - 1;
        ApplicationEvents.OnSave += HandleSaveData;
    }

	void Start ()
	{
        // Order matters here. The level is set before the count so clamping uses the saved level's
        // capacity. IsBroken is set before the count so a broken container does not start burning.
        // The saved symmetry level can break the container again.
        CurrentLevel = SaveManager.Instance.SaveData.gameData.WoodContainer.currentLevel;
        IsBroken = SaveManager.Instance.SaveData.gameData.WoodContainer.isBroken;
        SymmetryLevel = SaveManager.Instance.SaveData.gameData.WoodContainer.symmetryLevel;
        ResourcesCount = SaveManager.Instance.SaveData.gameData.WoodContainer.resourcesCount;

        isRepairing = SaveManager.Instance.SaveData.gameData.WoodContainer.isRepairing;
        repairStartTime = SaveManager.Instance.SaveData.gameData.WoodContainer.repairStartTime;
        repairFinishTime = SaveManager.Instance.SaveData.gameData.WoodContainer.repairEndTime;
        if (isRepairing)
        {
            StartCoroutine("RepairRoutine");
        }

        isUpgrading = SaveManager.Instance.SaveData.gameData.WoodContainer.isUpgrading;
        if (isUpgrading)
        {
            upgradeStartTime = SaveManager.Instance.SaveData.gameData.WoodContainer.upgradeStartTime;
            upgradeFinishTime = SaveManager.Instance.SaveData.gameData.WoodContainer.upgradeEndTime;
            StartCoroutine("UpgradeRoutine");
        }

        // Snaps the indicator to the target computed by the ResourcesCount setter, so a loaded
        // game does not animate up from zero.
        SetResourcesLevelOnStart();
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnSave -= HandleSaveData;
    }

    void HandleSaveData ()
    {
        SaveManager.Instance.SaveData.gameData.WoodContainer.currentLevel = CurrentLevel;
        SaveManager.Instance.SaveData.gameData.WoodContainer.resourcesCount = ResourcesCount;

        SaveManager.Instance.SaveData.gameData.WoodContainer.isRepairing = isRepairing;
        SaveManager.Instance.SaveData.gameData.WoodContainer.repairStartTime = repairStartTime;
        SaveManager.Instance.SaveData.gameData.WoodContainer.repairEndTime = repairFinishTime;

        SaveManager.Instance.SaveData.gameData.WoodContainer.isUpgrading = isUpgrading;
        // Upgrade times are stored only while an upgrade runs, and Start reads them back only in
        // that case.
        if (isUpgrading)
        {
            SaveManager.Instance.SaveData.gameData.WoodContainer.upgradeStartTime = upgradeStartTime;
            SaveManager.Instance.SaveData.gameData.WoodContainer.upgradeEndTime = upgradeFinishTime;
        }
        SaveManager.Instance.SaveData.gameData.WoodContainer.isBroken = IsBroken;
        SaveManager.Instance.SaveData.gameData.WoodContainer.symmetryLevel = SymmetryLevel;
    }

    public float GetBurningTimeProgress ()
    {
        // Fraction of the current level's capacity that is filled; the per-wood minutes appear in
        // both the numerator and the denominator.
        return ResourcesCount * TimeSettings.MinutesOnOneWood * 100 / (maxCapacityOnLevel[CurrentLevel] * TimeSettings.MinutesOnOneWood) / 100;
    }

    public float GetCurrentResourcesProgress ()
    {
        // Float fraction of the top level's capacity: 30 wood against a top capacity of 120 gives
        // 0.25.
        return ResourcesCount * 100f / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public float GetCurrentCapacityProgress ()
    {
        // The integer product and division truncate to a whole percent before the float divide:
        // capacities 40 and 120 give 4000 / 120 = 33, so 0.33.
        return maxCapacityOnLevel[CurrentLevel] * 100 / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public float GetNextLevelCapacityProgress ()
    {
        // At the top level there is no next level, so the bar is reported full.
        if (CurrentLevel + 1 > maxLevel)
        {
            return 1;
        }
        return maxCapacityOnLevel[CurrentLevel + 1] * 100 / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public void Repair ()
    {
        Debug.Log("repair");
        repairStartTime = GameManager.GameTime;
        // Duration scales with the level's repair cost through RepairFactor, and the cost is taken
        // from the electro container at once.
        repairFinishTime = repairStartTime + TimeSettings.RepairFactor * repairElectroCost[CurrentLevel];
        GameManager.ElectroContainer.ResourcesCount -= repairElectroCost[CurrentLevel];
        isRepairing = true;
        StartCoroutine("RepairRoutine");
    }

    IEnumerator RepairRoutine ()
    {
        while (isRepairing)
        {
            yield return deleyFrame;
            float diff = repairFinishTime - repairStartTime;
            float curDiff = repairFinishTime - GameManager.GameTime;
            // Elapsed share of the repair window: start 100, finish 140 and game time 120 give
            // 0.5.
            repairProgress = (100 - curDiff * 100 / diff) / 100;
            if (repairProgress >= 1)
            {
                isRepairing = false;
                // Clearing IsBroken restarts burning if wood remains, and the symmetry level
                // starts again from zero.
                IsBroken = false;
                SymmetryLevel = 0;
                ApplicationEvents.OnWorldSpaceCanvasUpdate.Invoke();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_repairDone, gameObject.transform.position);
                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.handyman);
            }
        }
    }

    public void Upgrade ()
    {
        Debug.Log("Upgrade");
        // Nothing happens at the top level. Otherwise nextUpgradeElectroCost[CurrentLevel] is
        // charged, and multiplied by UpgradeFactor it sets the duration.
        if (CurrentLevel == maxLevel)
        {
            return;
        }

        upgradeStartTime = GameManager.GameTime;
        upgradeFinishTime = upgradeStartTime + TimeSettings.UpgradeFactor * nextUpgradeElectroCost[CurrentLevel];
        GameManager.ElectroContainer.ResourcesCount -= nextUpgradeElectroCost[CurrentLevel];
        isUpgrading = true;
        StartCoroutine("UpgradeRoutine");

    }

    IEnumerator UpgradeRoutine ()
    {
        while (isUpgrading)
        {
            yield return deleyFrame;
            float diff = upgradeFinishTime - upgradeStartTime;
            float curDiff = upgradeFinishTime - GameManager.GameTime;
            upgradeProgress = (100 - curDiff * 100 / diff) / 100;
            if (upgradeProgress >= 1)
            {
                isUpgrading = false;
                // Raising the level swaps the sprite and glass scale; the achievement is unlocked
                // when the last upgrade completes.
                CurrentLevel++;
                ApplicationEvents.OnWorldSpaceCanvasUpdate.Invoke();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_upgradeDone, gameObject.transform.position);
                if (CurrentLevel == maxLevel)
                {
                    GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.lumberjack);
                }
            }
        }
    }

    private void ChangeSprite (int level)
    {
        containerImage.sprite = upgradeSprite[level];

        //Wood related code begin
        glass.localScale = glassScaleOnLevel[level];
        //Wood related code end
    }

    IEnumerator BurnWoodRoutine ()
    {
        // Marked at once so the ResourcesCount setter does not start a second burn while this one
        // waits.
        burnWoodRoutineStarted = true;
        float startTime = GameManager.GameTime;
        float minutesAdded = TimeSettings.MinutesOnOneWood;
        // Easier difficulties make one wood last longer: Medium 12% and Easy 25% over the base;
        // other levels use the base.
        switch (SaveManager.Instance.SaveData.gameData.difficulty)
        {
            case Difficulty.Level.Medium:
                minutesAdded = TimeSettings.MinutesOnOneWood * 1.12f;
                break;
            case Difficulty.Level.Easy:
                minutesAdded = TimeSettings.MinutesOnOneWood * 1.25f;
                break;
        }
        // One unit burns for minutesAdded of game time; with the 0.2 second poll, the decrement
        // can land up to one poll after endTime.
        float endTime = startTime + minutesAdded;
        while(GameManager.GameTime<endTime)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // Cleared before the decrement, so the setter that runs on it starts the next unit's burn.
        burnWoodRoutineStarted = false;
        ResourcesCount--;
    }

    IEnumerator ResourcesLevelRoutine ()
    {

        resourcesLevelRoutineStarted = true;
        // Moves the indicator toward resourcesLevelTargetY every second frame, at a speed scaled
        // by game speed and fast-forward, and stops within 0.015 of it. Later target changes are
        // followed because the field is read on each step.
        while (!MathTools.Approximation(currentLevelPosition.y, resourcesLevelTargetY, 0.015f))
        {
            yield return deleyFrame;
            yield return deleyFrame;
            currentLevelPosition.Set(woodLevel.localPosition.x, Mathf.MoveTowards(currentLevelPosition.y, resourcesLevelTargetY, TimeSettings.ResourcesLevelAdjustSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed), woodLevel.localPosition.z);
            woodLevel.localPosition = currentLevelPosition;
        }

        // Cleared on finish so the next count change starts a new routine.
        resourcesLevelRoutineStarted = false;
    }

    private void SetResourcesLevelOnStart ()
    {
        currentLevelPosition.Set(woodLevel.localPosition.x, resourcesLevelTargetY, woodLevel.localPosition.z);
        woodLevel.localPosition = currentLevelPosition;
    }
}
