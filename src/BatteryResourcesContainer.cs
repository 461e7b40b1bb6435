/*
 * Keeps a capped store of battery units, spends one unit per game minute while the powerplant
 * reports it is not working, and moves a bar to show how full the store is. The ResourcesCount
 * setter is the hub: it clamps the value, sets the bar target, starts the bar animation, refreshes
 * the UI and raises OnNoPower when the store empties or refills. Start restores level, lock, count
 * and any running upgrade from the save data, and HandleSaveData writes them back on OnSave.
 * Upgrade takes electro units and starts UpgradeRoutine, which raises the level once the upgrade's
 * game time has passed.
 */
using System.Collections;
using UnityEngine;

public class BatteryResourcesContainer : MonoBehaviour {

	[SerializeField] private SpriteRenderer containerImage = null;
	/// <summary>
	/// One sprite per level; Start sets maxLevel to its length minus one, so this array sets the
	/// number of levels.
	/// </summary>
	[SerializeField] private Sprite[] upgradeSprite = null;
	/// <summary>
	/// Capacity per level, indexed by level; it needs an entry for every level up to maxLevel.
	/// </summary>
	[SerializeField] public int[] maxCapacityOnLevel = null;
	/// <summary>
	/// Entry N is the electro cost of going from level N to N+1, and it also scales how long that
	/// upgrade takes.
	/// </summary>
	[SerializeField] public int[] nextUpgradeElectroCost = null;
	public bool isUpgrading = false;
	/// <summary>
	/// Runs from 0 to 1 while an upgrade is under way and is recomputed each frame by
	/// UpgradeRoutine.
	/// </summary>
	[HideInInspector] public float upgradeProgress = 0f;
	private float upgradeStartTime = 0f;
	private float upgradeFinishTime = 0f;
	[HideInInspector] public int maxLevel = 0;

	[Header("Battery Related Properties")]
	[SerializeField] private Transform powerBarLevel = null;
	/// <summary>
	/// Local Y of the bar when empty; maxPowerLevelY is its Y when full at the current level's
	/// capacity.
	/// </summary>
	[SerializeField] private float minPowerLevelY = -183;
	[SerializeField] private float maxPowerLevelY = 45;

	/// <summary>
	/// Only Y changes between frames; X and Z are copied from the bar each time it is written.
	/// </summary>
	private Vector3 currentLevelPosition = Vector3.zero;

	private bool useBattery = false;
	/// <summary>
	/// Set while ResourcesLevelRoutine runs, so the setter does not start a second copy; the
	/// running copy reads the new target each frame.
	/// </summary>
	private bool resourcesLevelRoutineStarted = false;
	private float resourcesLevelTargetY = 0;
	WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

	/// <summary>
	/// Remembers that the setter raised OnNoPower(true), so it raises the matching OnNoPower(false)
	/// only once when units return.
	/// </summary>
	private bool noPowerInvoked = false;

	private float m_resourcesCount = 0;
	private bool m_isUnlocked = false;
	private int m_currentLevel = 0;

	#region GetSetProperty

	public float ResourcesCount {
		get { return m_resourcesCount; }
		// Clamps to the range 0 to the current capacity: with capacity 300, setting 350 stores 300
		// and setting -5 stores 0. The bar target is then a lerp by fill, so 150 of 300 gives -183
		// + 0.5 × 228 = -69.
		set {
			m_resourcesCount = value;
			if (m_resourcesCount < 0)
			{
				m_resourcesCount = 0;
			}
			else if (m_resourcesCount > MaxCapacityOnCurrentLevel)
			{
				m_resourcesCount = MaxCapacityOnCurrentLevel;
			}
			resourcesLevelTargetY = Mathf.Lerp (minPowerLevelY, maxPowerLevelY, GetTimeLeftProgress());
			if (!resourcesLevelRoutineStarted)
			{
				StartCoroutine ("ResourcesLevelRoutine");
			}
			ApplicationEvents.OnResourcesUIupdate ();
			// No power is reported only when the store is empty, unlocked and the powerplant is
			// broken, and not again until units return.
			if (m_resourcesCount <= 0 && IsUnlocked && !noPowerInvoked && GameManager.Powerplant.IsBroken)
			{
				noPowerInvoked = true;
				ApplicationEvents.OnNoPower (true);
			}
			else if (m_resourcesCount > 0 && IsUnlocked && noPowerInvoked)
			{
				noPowerInvoked = false;
				ApplicationEvents.OnNoPower (false);
			}
		}
	}

	public bool IsUnlocked {
		get { return m_isUnlocked; }
		set { m_isUnlocked = value; }
	}

	public int MaxCapacityOnCurrentLevel {
		// Indexes by CurrentLevel, so a level past the end of maxCapacityOnLevel throws.
		get { return maxCapacityOnLevel [CurrentLevel]; }
	}

	public int MaxCapacityTotal {
		// maxLevel stays 0 until Start runs, so before then this is the level-0 capacity.
		get { return maxCapacityOnLevel [maxLevel]; }
	}

	public int CurrentLevel {
		get { return m_currentLevel; }
		set {
			m_currentLevel = value;
			// Setting the level also swaps the sprite, so every level needs an entry in
			// upgradeSprite.
			ChangeSprite (m_currentLevel);
		}
	}

	public bool IsOnMaxLevel {
		get { return maxLevel == CurrentLevel; }
	}

	#endregion

	private void Awake() {
		ApplicationEvents.OnPowerplantNotWorking += UseBattery;
		ApplicationEvents.OnSave += HandleSaveData;
		ApplicationEvents.OnStoryEvent += HandleStoryEvent;
	}

	// Use this for initialization
	private void Start () {
		// The level is restored before the count because the count setter clamps to the capacity
		// of the current level.
		CurrentLevel = SaveManager.Instance.SaveData.gameData.BatteryContainer.currentLevel;
		IsUnlocked = SaveManager.Instance.SaveData.gameData.BatteryContainer.isUnlocked;
		ResourcesCount = SaveManager.Instance.SaveData.gameData.BatteryContainer.resourcesCount;
		isUpgrading = SaveManager.Instance.SaveData.gameData.BatteryContainer.isUpgrading;
		if (isUpgrading)
		{
			upgradeStartTime = SaveManager.Instance.SaveData.gameData.BatteryContainer.upgradeStartTime;
			upgradeFinishTime = SaveManager.Instance.SaveData.gameData.BatteryContainer.upgradeEndTime;
			// The saved times are reused, so progress is measured against the current game time
			// and an upgrade that ended while saved finishes on the first frame.
			StartCoroutine ("UpgradeRoutine");
		}
		// Snaps the bar to the target the count setter computed, so a loaded game shows its level
		// at once instead of animating up from zero.
		SetBaseResourcesLevel ();

		maxLevel = upgradeSprite.Length -1;

		if (SaveManager.Instance.SaveData.gameData.survivalMode)
		{
			IsUnlocked = true;
		}
	}

	private void OnDestroy() {
		ApplicationEvents.OnPowerplantNotWorking -= UseBattery;
		ApplicationEvents.OnSave -= HandleSaveData;
		ApplicationEvents.OnStoryEvent -= HandleStoryEvent;
	}

	private void HandleSaveData() {
		SaveManager.Instance.SaveData.gameData.BatteryContainer.currentLevel = CurrentLevel;
		SaveManager.Instance.SaveData.gameData.BatteryContainer.isUnlocked = IsUnlocked;
		SaveManager.Instance.SaveData.gameData.BatteryContainer.resourcesCount = ResourcesCount;
		SaveManager.Instance.SaveData.gameData.BatteryContainer.isUpgrading = isUpgrading;
		// Upgrade times are written only while upgrading; otherwise the saved times keep their
		// last values.
		if (isUpgrading)
		{
			SaveManager.Instance.SaveData.gameData.BatteryContainer.upgradeStartTime = upgradeStartTime;
			SaveManager.Instance.SaveData.gameData.BatteryContainer.upgradeEndTime = upgradeFinishTime;
		}
	}

	private void HandleStoryEvent(StoryEvent.Type storyEvent)
	{
		if (storyEvent == StoryEvent.Type.MarkEnter)
		{
			IsUnlocked = true;
		}
	}

	#region PublicMethods

	/// <summary>
	/// Returns number of full hours that are in battery
	/// </summary>
	public int GetTimeLeftInHours() {
		// Each unit lasts one game minute, e.g. 150 units give 2 full hours.
		return (int)(ResourcesCount / 60f);
	}

	/// <summary>
	/// Returns current capacity progress (from 1 to 0)
	/// </summary>
	public float GetTimeLeftProgress() {
		// Fill of the current level from 0 to 1, since the setter clamps the count: 75 units at
		// capacity 300 gives 0.25.
		return ResourcesCount / maxCapacityOnLevel[CurrentLevel];
	}
	public float GetCurrentResourcesProgress() {
		// Fill measured against the top level's capacity; the count is a float, so 150 units with
		// top capacity 600 gives 15000 / 600 = 25, then 0.25.
		return (ResourcesCount * 100) / maxCapacityOnLevel[maxLevel] / 100f;
	}

	public float GetCurrentCapacityProgress() {
		// This division is integer, so it truncates to a whole percent first: capacity 200 with
		// top 600 gives 20000 / 600 = 33, then 0.33.
		return (maxCapacityOnLevel[CurrentLevel] * 100)
			/ maxCapacityOnLevel[maxLevel] / 100f;
	}

	public float GetNextLevelCapacityProgress() {
		// At the top level there is no next entry, so it returns 1 instead of reading past the
		// array.
		if (CurrentLevel + 1 > maxLevel)
			return 1;
		return (maxCapacityOnLevel[CurrentLevel + 1] * 100)
			/ maxCapacityOnLevel[maxLevel] / 100f;
	}

	public void Upgrade () {
		Debug.Log ("Upgrade");
        if (CurrentLevel == maxLevel)
        {
            return;
        }
        upgradeStartTime = GameManager.GameTime;
        // Duration is UpgradeFactor times the cost, and the cost is taken from the electro store
        // as soon as the upgrade starts.
        upgradeFinishTime = upgradeStartTime + TimeSettings.UpgradeFactor * nextUpgradeElectroCost [CurrentLevel];
        GameManager.ElectroContainer.ResourcesCount -= nextUpgradeElectroCost [CurrentLevel];
        isUpgrading = true;
        StartCoroutine ("UpgradeRoutine");
    }

	private IEnumerator UpgradeRoutine () {
		while (isUpgrading)
		{
			yield return deleyFrame;
			float diff = upgradeFinishTime - upgradeStartTime;
			float curDiff = upgradeFinishTime - GameManager.GameTime;
			// Progress is one minus the remaining share of the duration: start 100, finish 160,
			// game time 130 gives 100 - 3000 / 60 = 50, then 0.5.
			upgradeProgress = (100 - (curDiff * 100) / diff) / 100;
			if (upgradeProgress >= 1f)
			{
				isUpgrading = false;
				// Raising the level also swaps the sprite through the CurrentLevel setter.
				CurrentLevel += 1;
				// Set again so the bar shows the fill of the larger capacity.
				ResourcesCount = ResourcesCount;
				ApplicationEvents.OnWorldSpaceCanvasUpdate.Invoke ();
				AudioManager.Instance.SetPositionAndPlay (AudioManager.Instance.game_upgradeDone, gameObject.transform.position);
				// The achievement is granted only when this upgrade reaches the top level.
				if (CurrentLevel == maxLevel)
				{
					GameServicesManager.Instance.UnlockAchievement (GameServicesManager.AchievementsID.backupPower);
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// Handles OnPowerplantNotWorking, where use is true when the powerplant stops. A locked
	/// battery just passes the flag on as OnNoPower. An unlocked one reports no power if it is
	/// empty, otherwise reports power and starts draining. When the powerplant resumes it stops
	/// draining and reports that power is back.
	/// </summary>
	private void UseBattery(bool use) {
		Debug.Log ("OnNoPower.Invoke (use)" + use.ToString ());
		if (IsUnlocked)
		{
			useBattery = use;
			if (use)
			{
				if (ResourcesCount <= 0)
				{
					ApplicationEvents.OnNoPower.Invoke (true);
					return;
				}
				else
				{
					ApplicationEvents.OnNoPower.Invoke (false);
				}
				StartCoroutine ("UseBatteryRoutine");
			}
			else
			{
				StopCoroutine ("UseBatteryRoutine");
				ApplicationEvents.OnNoPower.Invoke (use);
			}
		}
		else
		{
			ApplicationEvents.OnNoPower.Invoke (use);
		}
	}

	private void ChangeSprite(int level) {
		containerImage.sprite = upgradeSprite [level];
	}

	/// <summary>
	/// Each pass waits until game time has moved on by one, then takes one unit. The loop ends when
	/// useBattery is cleared or StopCoroutine is called.
	/// </summary>
	private IEnumerator UseBatteryRoutine () {
		while (useBattery) {
			float startTime = GameManager.GameTime;
			// One unit is drained per game minute at every speed.
			float endTime = startTime + 1;
			while (GameManager.GameTime < endTime)
			{
				yield return deleyFrame;
				yield return deleyFrame;
			}
			// The setter clamps at zero and, once the store is empty while the powerplant is
			// broken, raises OnNoPower(true).
			ResourcesCount -= 1;
		}
	}

	/// <summary>
	/// Moves the bar toward the target at ResourcesLevelAdjustSpeed, scaled by frame time, game
	/// speed and fast-forward. It stops within 0.015 and clears the flag so the next count change
	/// restarts it.
	/// </summary>
	private IEnumerator ResourcesLevelRoutine() {
		resourcesLevelRoutineStarted = true;
		while (!MathTools.Approximation (currentLevelPosition.y, resourcesLevelTargetY, 0.015f)) {
			yield return deleyFrame;
			currentLevelPosition.Set (powerBarLevel.localPosition.x, Mathf.MoveTowards
				(currentLevelPosition.y, resourcesLevelTargetY, TimeSettings.ResourcesLevelAdjustSpeed * Time.deltaTime
					* GameManager.GameSpeed * GameManager.FastForwardSpeed), powerBarLevel.localPosition.z);
			powerBarLevel.localPosition = currentLevelPosition;
		}
		resourcesLevelRoutineStarted = false;
	}

	/// <summary>
	/// Sets power charge bar level according to current resources level
	/// </summary>
	private void SetBaseResourcesLevel() {
		currentLevelPosition.Set (powerBarLevel.localPosition.x, resourcesLevelTargetY, powerBarLevel.localPosition.z);
		powerBarLevel.localPosition = currentLevelPosition;
	}
}
