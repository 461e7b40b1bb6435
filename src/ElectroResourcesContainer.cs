/*
 * Keeps one electricity stock and its upgrade level, restores both from the save data in Start,
 * and writes them back whenever ApplicationEvents.OnSave fires. Every write to ResourcesCount
 * clamps the value to the current level's capacity and sets a new target height for the fill
 * indicator. A coroutine then moves the resLevel transform toward that height. Upgrade takes its
 * cost from GameManager.ElectroContainer and records a start and finish game time, and
 * UpgradeRoutine raises the level once game time passes the finish. Those times are saved, so an
 * upgrade that was running resumes after a reload.
 */
using System.Collections;
using UnityEngine;

public class ElectroResourcesContainer : MonoBehaviour
{
    [HideInInspector] public float repairProgress;
    /// <summary>
    /// Fraction of the running upgrade that has elapsed, rewritten each frame by UpgradeRoutine; it
    /// reaches 1 or more on completion.
    /// </summary>
    [HideInInspector] public float upgradeProgress;

    /// <summary>
    /// Index of the last level, set in Start to upgradeSprite.Length - 1, so the sprite array fixes
    /// the level count and the per-level arrays must be at least that long.
    /// </summary>
    [HideInInspector] public int maxLevel;

    [SerializeField] private SpriteRenderer containerImage;
    [SerializeField] private Sprite[] upgradeSprite;

    [SerializeField] public int[] maxCapacityOnLevel;
    [SerializeField] public int[] repairElectroCost;
    [SerializeField] public int[] nextUpgradeElectroCost;

    public bool isUpgrading;

    #region Electro Related Properties

    [Header("Electro Related Properties")]
    [SerializeField] private Transform resLevel;

    /// <summary>
    /// Local Y of the indicator when the stock is empty; maxResLevelY is its Y when the stock
    /// equals the last level's capacity.
    /// </summary>
    [SerializeField] private float minResLevelY;
    [SerializeField] private float maxResLevelY;

    private Vector3 currentLevelPosition;
    /// <summary>
    /// Set while ResourcesLevelRoutine runs so later writes reuse it instead of starting a second
    /// one.
    /// </summary>
    private bool resourcesLevelRoutineStarted;
    private float resourcesLevelTargetY;

    private float upgradeStartTime;
    private float upgradeFinishTime;

    /// <summary>
    /// A single instance reused for every yield in both coroutines.
    /// </summary>
    private readonly WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

    private int m_resourcesCount;

    public int ResourcesCount
    {
        get => m_resourcesCount;
        set
        {
            m_resourcesCount = value;
            // Clamps into 0..capacity of the current level, e.g. capacity 100: 130 becomes 100 and
            // -5 becomes 0.
            if (m_resourcesCount < 0)
                m_resourcesCount = 0;
            else if (m_resourcesCount > MaxCapacityOnCurrentLevel)
                m_resourcesCount = MaxCapacityOnCurrentLevel;


            // The target is measured against the last level's capacity, so 50 units with a final
            // capacity of 200 put the indicator halfway up.
            resourcesLevelTargetY = Mathf.Lerp(minResLevelY, maxResLevelY, GetCurrentResourcesProgress());

            // A routine already running reads the new target on its next step.
            if (!resourcesLevelRoutineStarted)
                StartCoroutine("ResourcesLevelRoutine");

            // Reaching 10 or more units moves the tutorial to its upgrade step until that step has
            // been learned.
            if (ResourcesCount > 9 && !TutorialManager.LearnUpgrade)
            {
                TutorialManager.Instance.SetTutorialStep(TutorialManager.Step.Upgrade);
            }

            ApplicationEvents.OnResourcesUIupdate();
        }
    }

    #endregion

    private int m_currentLevel;

    public int MaxCapacityOnCurrentLevel => maxCapacityOnLevel[CurrentLevel];

    public int FreeSpace => maxCapacityOnLevel[CurrentLevel] - ResourcesCount;

    /// <summary>
    /// Capacity at the last level; the progress methods divide by it.
    /// </summary>
    public int MaxCapacityTotal => maxCapacityOnLevel[maxLevel];

    public int CurrentLevel
    {
        get => m_currentLevel;
        // The level indexes upgradeSprite through ChangeSprite, so it must stay within
        // 0..maxLevel.
        set
        {
            m_currentLevel = value;
            ChangeSprite(m_currentLevel);
        }
    }

    private void Awake()
    {
        ApplicationEvents.OnSave += HandleSaveData;
    }

    private void Start()
    {
        // CurrentLevel and maxLevel are set before ResourcesCount because the clamp and the fill
        // target read them.
        CurrentLevel = SaveManager.Instance.SaveData.gameData.ElectroContainer.currentLevel;
        maxLevel = upgradeSprite.Length - 1;

        ResourcesCount = SaveManager.Instance.SaveData.gameData.ElectroContainer.resourcesCount;
        isUpgrading = SaveManager.Instance.SaveData.gameData.ElectroContainer.isUpgrading;

        if (isUpgrading)
        {
            upgradeStartTime = SaveManager.Instance.SaveData.gameData.ElectroContainer.upgradeStartTime;
            upgradeFinishTime = SaveManager.Instance.SaveData.gameData.ElectroContainer.upgradeEndTime;
            StartCoroutine("UpgradeRoutine");
        }

        // Snaps the indicator to the loaded target, so the routine started by the load finds no
        // distance left and stops instead of animating the fill.
        SetBaseResourcesLevel();
    }

    private void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.ElectroContainer.currentLevel = CurrentLevel;
        SaveManager.Instance.SaveData.gameData.ElectroContainer.resourcesCount = ResourcesCount;
        SaveManager.Instance.SaveData.gameData.ElectroContainer.isUpgrading = isUpgrading;

        // Times are written only during an upgrade; otherwise the saved times keep their old
        // values.
        if (isUpgrading)
        {
            SaveManager.Instance.SaveData.gameData.ElectroContainer.upgradeStartTime = upgradeStartTime;
            SaveManager.Instance.SaveData.gameData.ElectroContainer.upgradeEndTime = upgradeFinishTime;
        }
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnSave -= HandleSaveData;
    }

    public float GetCurrentResourcesProgress()
    {
        // Equals ResourcesCount / final capacity as a float, e.g. 30 of 120 gives 0.25.
        return ResourcesCount * 100f / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public float GetCurrentCapacityProgress()
    {
        // The product and division are integer, so the result is truncated to whole percent:
        // capacity 50 of 120 gives 5000 / 120 = 41, then 0.41.
        return maxCapacityOnLevel[CurrentLevel] * 100 / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public float GetNextLevelCapacityProgress()
    {
        // At the last level there is no next level, so the bar is full.
        if (CurrentLevel + 1 > maxLevel) return 1;
        return maxCapacityOnLevel[CurrentLevel + 1] * 100 / maxCapacityOnLevel[maxLevel] / 100f;
    }

    public void Upgrade()
    {
        Debug.Log("Upgrade");
        // Does nothing at the last level.
        if (CurrentLevel == maxLevel) return;

        upgradeStartTime = GameManager.GameTime;
        // Duration grows with the cost, e.g. cost 20 with UpgradeFactor 3 finishes 60 game-time
        // units later.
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

            // Works out to 1 - remaining / total, e.g. total 60 with 15 left gives 0.75.
            upgradeProgress = (100f - curDiff * 100 / diff) / 100;

            if (upgradeProgress >= 1)
            {
                isUpgrading = false;
                // Clearing isUpgrading first ends the loop after this pass, so the level rises
                // once per upgrade.
                CurrentLevel++;
                ApplicationEvents.OnWorldSpaceCanvasUpdate();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_upgradeDone,
                    gameObject.transform.position
                );

                if (CurrentLevel == maxLevel)
                {
                    GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.recycling);
                }
            }
        }
    }

    private void ChangeSprite(int level)
    {
        containerImage.sprite = upgradeSprite[level];
    }

    #region Electro Related Methods

    private IEnumerator ResourcesLevelRoutine()
    {
        resourcesLevelRoutineStarted = true;
        // Steps every two frames toward the target until within 0.015, at a rate scaled by game
        // speed and fast forward.
        while (!MathTools.Approximation(currentLevelPosition.y, resourcesLevelTargetY, 0.015f))
        {
            yield return deleyFrame;
            yield return deleyFrame;
            // Only Y changes; X and Z are read back from the transform each step.
            currentLevelPosition.Set(
                resLevel.localPosition.x,
                Mathf.MoveTowards(currentLevelPosition.y, resourcesLevelTargetY,
                    TimeSettings.ResourcesLevelAdjustSpeed * Time.deltaTime * GameManager.GameSpeed *
                    GameManager.FastForwardSpeed),
                resLevel.localPosition.z);
            resLevel.localPosition = currentLevelPosition;
        }

        resourcesLevelRoutineStarted = false;
    }

    private void SetBaseResourcesLevel()
    {
        currentLevelPosition.Set(
            resLevel.localPosition.x
            , resourcesLevelTargetY
            , resLevel.localPosition.z);

        resLevel.localPosition = currentLevelPosition;
    }

    #endregion
}
