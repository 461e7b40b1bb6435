using System.Collections;
using UnityEngine;


/// <summary>
/// Keeps the food stock of an upgradable container that can break. As an IDamageable, it becomes
/// broken once SymmetryLevel reaches 1. While it is broken or has no power, SpoilFoodRoutine
/// removes one unit after a set stretch of game time, and each removal goes through ResourcesCount,
/// which starts the next cycle, so spoiling repeats unit by unit. Repair and Upgrade pay
/// electricity from GameManager.ElectroContainer and finish in coroutines timed on game time. The
/// level, stock, damage and timers are restored in Start and written on OnSave, and the light
/// animator reflects repairing, broken, unpowered or working state in that order of priority.
/// </summary>
public class FoodResourcesContainer : MonoBehaviour, IDamageable
{
    [SerializeField] private SpriteRenderer containerImage;
    [SerializeField] private Sprite[] upgradeSprite;

    [SerializeField] public int[] maxCapacityOnLevel;
    [SerializeField] public int[] repairElectroCost;
    [SerializeField] public int[] nextUpgradeElectroCost;

    /// <summary>
    /// Backing field of IsBroken; the ResourcesCount setter reads it directly.
    /// </summary>
    private bool m_isBroken;

    public bool isUpgrading;
    public bool isRepairing;

    /// <summary>
    /// Fraction of the running repair that has elapsed, rewritten each frame by RepairRoutine.
    /// </summary>
    [HideInInspector] public float repairProgress;
    [HideInInspector] public float upgradeProgress;

    private float repairStartTime;
    private float upgradeStartTime;
    private float repairFinishTime;
    private float upgradeFinishTime;

    /// <summary>
    /// Index of the last level, set at the end of Start from the sprite count.
    /// </summary>
    [HideInInspector] public int maxLevel;

    #region Food Related Properties

    [Header("Food Related Properties")]
    [SerializeField] private GameObject bloodImage;

    [SerializeField] private Animator lightAnimator;

    private readonly WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

    /// <summary>
    /// Starts false, so until OnNoPower reports power the container counts as unpowered and spoils
    /// food.
    /// </summary>
    private bool gotPower;
    /// <summary>
    /// Guards against running two spoil cycles at once.
    /// </summary>
    private bool spoilFoodRoutineStarted;

    private int m_resourcesCount;

    public int ResourcesCount
    {
        get => m_resourcesCount;
        set
        {
            // Clamped to 0..current capacity, the same as the electricity container.
            m_resourcesCount = value;
            if (m_resourcesCount < 0)
                m_resourcesCount = 0;
            else if (m_resourcesCount > MaxCapacityOnCurrentLevel)
                m_resourcesCount = MaxCapacityOnCurrentLevel;

            // Any change of stock while broken or unpowered starts a spoil cycle if none is
            // running; this is what chains one cycle to the next.
            if (m_isBroken || !gotPower)
                if (!spoilFoodRoutineStarted)
                    StartCoroutine("SpoilFoodRoutine");


            ApplicationEvents.OnResourcesUIupdate();
        }
    }

    #endregion

    private float m_SymmetryLevel;

    public bool IsBroken
    {
        get => m_isBroken;
        set
        {
            m_isBroken = value;

            // Breaking starts spoiling immediately, independent of power.
            if (m_isBroken && !spoilFoodRoutineStarted) StartCoroutine("SpoilFoodRoutine");

            SetContainerLight();


            if (m_isBroken)
            {
                // Broken containers are registered with BreakManager and unregistered when fixed.
                BreakManager.AddBrokenIDamagable(this);
                AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_fridge);
            }
            else
            {
                // The fridge hum resumes on repair only when power is present.
                if (gotPower)
                    AudioManager.Instance.PlaySimpleLoop(AudioManager.Instance.game_fridge);

                BreakManager.RemoveBrokenIDamagable(this);
            }
        }
    }

    public float SymmetryLevel
    {
        get => m_SymmetryLevel;
        set
        {
            m_SymmetryLevel = value;
            // Reaching 1 breaks the container; lowering the value never clears IsBroken, which
            // only the end of a repair does.
            if (SymmetryLevel >= 1f) IsBroken = true;
        }
    }

    /// <summary>
    /// Game time at which the current or last repair finishes.
    /// </summary>
    public float FixTime => repairFinishTime;

    private int m_currentLevel;

    public int MaxCapacityOnCurrentLevel => maxCapacityOnLevel[CurrentLevel];

    public int FreeSpace => maxCapacityOnLevel[CurrentLevel] - ResourcesCount;

    public int MaxCapacityTotal => maxCapacityOnLevel[maxLevel];

    public int CurrentLevel
    {
        get => m_currentLevel;
        set
        {
            m_currentLevel = value;
            ChangeSprite(m_currentLevel);
        }
    }

    private void Awake()
    {
        ApplicationEvents.OnBodyInFridge += HandleBodyInFridge;
        ApplicationEvents.OnNoPower += NotifyNoEnergy;
        ApplicationEvents.OnSave += HandleSaveData;
    }

    private void Start()
    {
        bloodImage.SetActive(false);
        CurrentLevel = SaveManager.Instance.SaveData.gameData.FoodContainer.currentLevel;
        // IsBroken loads before SymmetryLevel, and a saved level of 1 or more sets broken again
        // through the setter.
        IsBroken = SaveManager.Instance.SaveData.gameData.FoodContainer.isBroken;
        SymmetryLevel = SaveManager.Instance.SaveData.gameData.FoodContainer.symmetryLevel;
        // Loaded after CurrentLevel because the clamp reads the current level's capacity.
        ResourcesCount = SaveManager.Instance.SaveData.gameData.FoodContainer.resourcesCount;
        isRepairing = SaveManager.Instance.SaveData.gameData.FoodContainer.isRepairing;
        // Repair times are restored whether or not a repair is running, matching HandleSaveData,
        // which always writes them.
        repairStartTime = SaveManager.Instance.SaveData.gameData.FoodContainer.repairStartTime;
        repairFinishTime = SaveManager.Instance.SaveData.gameData.FoodContainer.repairEndTime;

        if (isRepairing)
        {
            StartCoroutine("RepairRoutine");
        }

        isUpgrading = SaveManager.Instance.SaveData.gameData.FoodContainer.isUpgrading;

        if (isUpgrading)
        {
            upgradeStartTime = SaveManager.Instance.SaveData.gameData.FoodContainer.upgradeStartTime;
            upgradeFinishTime = SaveManager.Instance.SaveData.gameData.FoodContainer.upgradeEndTime;
            StartCoroutine("UpgradeRoutine");
        }

        maxLevel = upgradeSprite.Length - 1;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnBodyInFridge -= HandleBodyInFridge;
        ApplicationEvents.OnNoPower -= NotifyNoEnergy;
        ApplicationEvents.OnSave -= HandleSaveData;
        // Skips the sound call when AudioManager.Instance is null during teardown.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_fridge);
        }
    }

    private void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.FoodContainer.currentLevel = CurrentLevel;
        SaveManager.Instance.SaveData.gameData.FoodContainer.resourcesCount = ResourcesCount;

        SaveManager.Instance.SaveData.gameData.FoodContainer.isRepairing = isRepairing;

        // Unlike the upgrade times, repair times are saved unconditionally.
        SaveManager.Instance.SaveData.gameData.FoodContainer.repairStartTime = repairStartTime;
        SaveManager.Instance.SaveData.gameData.FoodContainer.repairEndTime = repairFinishTime;

        SaveManager.Instance.SaveData.gameData.FoodContainer.isUpgrading = isUpgrading;

        if (isUpgrading)
        {
            SaveManager.Instance.SaveData.gameData.FoodContainer.upgradeStartTime = upgradeStartTime;
            SaveManager.Instance.SaveData.gameData.FoodContainer.upgradeEndTime = upgradeFinishTime;
        }

        SaveManager.Instance.SaveData.gameData.FoodContainer.isBroken = IsBroken;
        SaveManager.Instance.SaveData.gameData.FoodContainer.symmetryLevel = SymmetryLevel;
    }

    private void NotifyNoEnergy(bool notWorking)
    {
        // The event argument is true when power is lost.
        gotPower = !notWorking;

        if (!gotPower)
        {
            if (!spoilFoodRoutineStarted)
                StartCoroutine("SpoilFoodRoutine");
        }

        // The hum needs both power and an intact container.
        if (!gotPower)
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_fridge);
        else if (!IsBroken)
            AudioManager.Instance.PlaySimpleLoop(AudioManager.Instance.game_fridge);


        SetContainerLight();
    }

    private void SetContainerLight()
    {
        // Repairing wins over broken, broken over no power; only a powered, intact, idle container
        // shows the working light.
        if (isRepairing)
            lightAnimator.Play("fridgeLightRepairing");

        else if (IsBroken)
            lightAnimator.Play("fridgeLightNotWorking");


        else if (!gotPower)
            lightAnimator.Play("fridgeLightNoPower");


        else lightAnimator.Play("fridgeLightWorking");
    }

    public float GetCurrentResourcesProgress()
    {
        return ResourcesCount * 100f / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public float GetCurrentCapacityProgress()
    {
        return maxCapacityOnLevel[CurrentLevel] * 100 / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public float GetNextLevelCapacityProgress()
    {
        if (CurrentLevel + 1 > maxLevel) return 1;
        return maxCapacityOnLevel[CurrentLevel + 1] * 100 / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public void Repair()
    {
        Debug.Log("repair");

        repairStartTime = GameManager.GameTime;
        // Duration scales with the level's repair cost, e.g. cost 10 with RepairFactor 2 takes 20
        // game-time units.
        repairFinishTime = repairStartTime + TimeSettings.RepairFactor * repairElectroCost[CurrentLevel];

        GameManager.ElectroContainer.ResourcesCount -= repairElectroCost[CurrentLevel];

        isRepairing = true;
        StartCoroutine("RepairRoutine");
    }

    private IEnumerator RepairRoutine()
    {
        // Called before the loop so the repairing light shows from the first frame.
        SetContainerLight();
        while (isRepairing)
        {
            yield return deleyFrame;

            var diff = repairFinishTime - repairStartTime;
            var curDiff = repairFinishTime - GameManager.GameTime;

            // Same formula as the upgrade: 1 - remaining / total.
            repairProgress = (100f - curDiff * 100 / diff) / 100;

            if (repairProgress >= 1)
            {
                // isRepairing is cleared before IsBroken so the light chosen by the IsBroken
                // setter is not the repairing one.
                isRepairing = false;
                IsBroken = false;
                // Reset to 0 so the next break needs the full climb again; the setter does not
                // break at 0.
                SymmetryLevel = 0;
                ApplicationEvents.OnWorldSpaceCanvasUpdate();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_repairDone,
                    gameObject.transform.position
                );

                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.handyman);
            }
        }
    }

    public void Upgrade()
    {
        Debug.Log("Upgrade");
        // Does nothing at the last level.
        if (CurrentLevel == maxLevel) return;

        upgradeStartTime = GameManager.GameTime;
        upgradeFinishTime = upgradeStartTime +
                            TimeSettings.UpgradeFactor * nextUpgradeElectroCost[CurrentLevel];
        GameManager.ElectroContainer.ResourcesCount -= nextUpgradeElectroCost[CurrentLevel];
        isUpgrading = true;
        StartCoroutine("UpgradeRoutine");
    }

    private IEnumerator UpgradeRoutine()
    {
        while (isUpgrading)
        {
            yield return deleyFrame;
            var diff = upgradeFinishTime - upgradeStartTime;
            var curDiff = upgradeFinishTime - GameManager.GameTime;

            upgradeProgress = (100f - curDiff * 100 / diff) / 100;

            if (upgradeProgress >= 1)
            {
                isUpgrading = false;
                // Raised once per upgrade, since isUpgrading is cleared first and the loop ends.
                CurrentLevel++;
                ApplicationEvents.OnWorldSpaceCanvasUpdate();

                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_upgradeDone,
                    gameObject.transform.position
                );


                if (CurrentLevel == maxLevel)
                {
                    GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.subZero);
                }
            }
        }
    }

    private void ChangeSprite(int level)
    {
        containerImage.sprite = upgradeSprite[level];
    }

    private IEnumerator SpoilFoodRoutine()
    {
        spoilFoodRoutineStarted = true;
        var startTime = GameManager.GameTime;
        // Polls game time every 0.2 real seconds, so pausing or slowing game time delays the loss.
        var endTime = startTime + TimeSettings.SpoilOneFoodEveryMinute;
        while (GameManager.GameTime < endTime) yield return new WaitForSeconds(0.2f);

        // The flag is cleared before the decrement, so the setter can start the next cycle if the
        // container is still broken or unpowered.
        spoilFoodRoutineStarted = false;
        ResourcesCount -= 1;
    }

    private void HandleBodyInFridge()
    {
        // Fills the stock to the current level's capacity and plays the blood animation.
        ResourcesCount = MaxCapacityOnCurrentLevel;
        bloodImage.SetActive(true);
        bloodImage.GetComponent<Animator>().Play("fridgeBlood");
    }
}
