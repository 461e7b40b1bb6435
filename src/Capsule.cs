/*
 * Controls a capsule that can hold a Player while healing and can break and be repaired. It keeps
 * itself in GameManager.WorkingCapsules and BreakManager in step with IsBroken, moves itself up or
 * down, and plays two Spine skeletons (front and back) together. Raising the capsule plays close
 * ("_1"), whose start marks the player as healing and whose end switches to the heal loop.
 * Lowering it, which also happens on breaking or losing power, plays open ("_3") when not broken,
 * and the end of open releases the player to its queued action. State is saved to slot
 * capsuleIndex, and pause and fast-forward scale both skeletons' speed.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class Capsule : MonoBehaviour, IDamageable {

	[Range(0, 1)]
	[SerializeField] public int capsuleIndex = 0;
	/// <summary>
	/// Electro cost of a repair, which also scales how long the repair takes.
	/// </summary>
	[SerializeField] public int repairElectroCost = 0;
	private bool m_isBroken = false;
	public bool isRepairing = false;
	[HideInInspector] public float repairProgress = 0f;
	private float repairStartTime = 0f;
	private float repairFinishTime = 0f;

	[Space(10)]
	[SerializeField] private Animator lightAnimator = null;
	[SerializeField] private float capsuleMinY = -9;
	[SerializeField] private float capsuleMaxY = 9;
	[SerializeField] private float capsuleMoveSpeed = 8;
	/// <summary>
	/// Goal of MoveCapsule: capsuleMinY when lowered, capsuleMaxY when raised.
	/// </summary>
	private float capsuleTargetY = 0;
	private Vector3 capsulePos = Vector3.zero;

	/// <summary>
	/// Updated from OnNoPower and false until the first notification, so the light shows no power
	/// until then.
	/// </summary>
	public bool gotPower = false;
	public string playerInsideName = "";
	/// <summary>
	/// Action the player resumes when released from the capsule.
	/// </summary>
	public Player.Action queueAction = Player.Action.Wait;

	[SerializeField] private SkeletonAnimation skeletonAnimationFront = null;
	private Spine.AnimationState spineAnimationStateFront;
	private Skeleton skeletonFront;
	private TrackEntry trackEntryFront;

	[SerializeField] private SkeletonAnimation skeletonAnimationBack = null;
	private Spine.AnimationState spineAnimationStateBack;
	private Skeleton skeletonBack;
	private TrackEntry trackEntryBack;

	/// <summary>
	/// SetAnim compares against these names and does not restart an animation that is already set.
	/// </summary>
	public string currentAnimNameFront;
	public string currentAnimNameBack;

	public bool currentAnimLoop;


	/// <summary>
	/// 0 while paused and 1 otherwise; it is multiplied by the fast-forward speed to get each
	/// skeleton's time scale.
	/// </summary>
	float tempTimeScale;

	bool pause;

	public Player player;

	WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

	/// <summary>
	/// Lets CapsuleDown and CapsuleUp stop a running MoveCapsule before starting another, so two
	/// copies do not move toward different targets.
	/// </summary>
	bool capsuleMoving = false;

	private float m_SymmetryLevel = 0;

	private Node m_CapsuleNode;

	#region GetSetProperty

	public bool IsBroken {
		get { return m_isBroken; }
		// Keeps WorkingCapsules free of duplicates. Breaking registers the capsule with
		// BreakManager, plays damage and lowers it with any player inside. Fixing unregisters it
		// and re-raises the capsule around a present player, or goes idle.
		set {
			Debug.Log ("is working capsule " + capsuleIndex + ", is broken " + value);
			m_isBroken = value;
			if (IsBroken && GameManager.WorkingCapsules.Contains(this))
			{
				GameManager.WorkingCapsules.Remove (this);
			}
			else if (!IsBroken && !GameManager.WorkingCapsules.Contains(this))
			{
				GameManager.WorkingCapsules.Add (this);
			}
			SetContainerLight ();

			if (IsBroken)
			{
				BreakManager.AddBrokenIDamagable (this);
				AnimDamage ();
				CapsuleDown (queueAction, player);
			}
			else
			{
				BreakManager.RemoveBrokenIDamagable (this);
				if  (player != null)
				{
					CapsuleUp (queueAction, player, false);
				}
				else
				{
					AnimIdle ();
				}
			}
		}
	}

	public float SymmetryLevel {
		get { return m_SymmetryLevel; } 
		set { m_SymmetryLevel = 0; }
	}

	/// <summary>
	/// Looks up the child Node on first use and caches it.
	/// </summary>
	public Node CapsuleNode {
		get {
			if (m_CapsuleNode == null)
			{
				m_CapsuleNode = GetComponentInChildren<Node> ();
			}
			return m_CapsuleNode;
		}
	}

	/// <summary>
	/// Game time at which the current or last repair finishes.
	/// </summary>
	public float FixTime {
		get { return repairFinishTime; }
	}

	#endregion

	/// <summary>
	/// Only the front skeleton's Start and Complete events are handled, so the back skeleton's
	/// animations never drive the logic.
	/// </summary>
	private void Awake() {
		tempTimeScale = 1;
		capsulePos = transform.position;
		spineAnimationStateFront = skeletonAnimationFront.AnimationState;
		skeletonFront = skeletonAnimationFront.Skeleton;
		spineAnimationStateBack = skeletonAnimationBack.AnimationState;
		skeletonBack = skeletonAnimationBack.Skeleton;

		ApplicationEvents.OnNoPower += NotifyNoEnergy;
		ApplicationEvents.OnSave += HandleSaveData;
		ApplicationEvents.OnGamePause += HandlePause;
		ApplicationEvents.OnFastForward += HandleFastForward;

		skeletonAnimationFront.state.Complete += HandleEnd;
		skeletonAnimationFront.state.Start += HandleStart;
	}

	private void Start() {
		// Runs the full IsBroken setter, so a capsule loaded as broken also registers with
		// BreakManager and lowers itself.
		IsBroken = SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].isBroken;
		isRepairing = SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].isRepairing;
		repairStartTime = SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].repairStartTime;
		repairFinishTime = SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].repairEndTime;
		if (isRepairing)
		{
			// Resumes with the saved times, so a repair that ended while saved finishes on the
			// first frame.
			StartCoroutine ("RepairRoutine");
		}
		Debug.Log ("loaded capsule " + capsuleIndex + ", is broken " + IsBroken);
	}

	private void OnDestroy() {
		ApplicationEvents.OnNoPower -= NotifyNoEnergy;
		ApplicationEvents.OnSave -= HandleSaveData;
		ApplicationEvents.OnGamePause -= HandlePause;
		ApplicationEvents.OnFastForward -= HandleFastForward;

		skeletonAnimationFront.state.Complete -= HandleEnd;
		skeletonAnimationFront.state.Start -= HandleStart;
	}

	private void HandlePause(bool pause) {
		this.pause = pause;
		if (pause)
		{
			tempTimeScale = 0f;
		}
		else
		{
			tempTimeScale = 1;
		}
		skeletonAnimationFront.timeScale = tempTimeScale * GameManager.FastForwardSpeed;
		skeletonAnimationBack.timeScale = tempTimeScale * GameManager.FastForwardSpeed;
	}

	/// <summary>
	/// While paused the scale stays 0; the new fast-forward speed takes effect when HandlePause
	/// unpauses.
	/// </summary>
	private void HandleFastForward(bool fast) {
		if (!pause) {
			skeletonAnimationFront.timeScale = tempTimeScale * GameManager.FastForwardSpeed;
		skeletonAnimationBack.timeScale = tempTimeScale * GameManager.FastForwardSpeed;
		}
		
	}

	private void HandleSaveData() {
		SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].isRepairing = isRepairing;
		SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].repairStartTime = repairStartTime;
		SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].repairEndTime = repairFinishTime;
		SaveManager.Instance.SaveData.gameData.Capsule [capsuleIndex].isBroken = IsBroken;
		Debug.Log ("save capsule " + capsuleIndex + ", is broken " + IsBroken);
	}

	private void HandleStart (TrackEntry entry) {
		// Close animations carry "_1"; the player counts as healing from the moment the close
		// starts.
		if (entry.Animation.Name.Contains("_1"))
		{
			HealPlayer (true);
		}
	}

	private void HandleEnd (TrackEntry entry) {
		// When close ends the heal loop starts, and when open ("_3") ends the capsule goes idle
		// and lets the player go.
		if (entry.Animation.Name.Contains ("_1"))
		{
			AnimHeal ();
		}
		if (entry.Animation.Name.Contains ("_3"))
		{
			AnimIdle ();
			RealasePlayer ();
		}
	}

	/// <summary>
	/// Each skeleton is set only when its name changes, so the damage to idle switch, which shares
	/// front_0, resets only the back.
	/// </summary>
	private void SetAnim(string animNameFront, string animNameBack, bool loop) {
		currentAnimLoop = loop;
		if (currentAnimNameFront != animNameFront)
		{
			currentAnimNameFront = animNameFront;
			trackEntryFront = skeletonAnimationFront.state.SetAnimation (0, animNameFront, loop);
		}
		if (currentAnimNameBack != animNameBack)
		{
			currentAnimNameBack = animNameBack;
			trackEntryBack = skeletonAnimationBack.state.SetAnimation (0, animNameBack, loop);
		}
	}

	public void SetAnimTime(float time, bool skipEvents) {
		// Ignored when time is 0 or nothing has been set. skipEvents sets AnimationLast so Spine
		// treats the skipped span as already played and fires none of its events.
		if (time > 0 && trackEntryFront != null)
		{
			trackEntryFront.trackTime = time;
			trackEntryBack.trackTime = time;
			if (skipEvents)
			{
				trackEntryFront.AnimationLast = time;
				trackEntryBack.AnimationLast = time;
			}
		}
	}

	#region Animation Methods
	[ContextMenu("break")]
	public void Break () {
		IsBroken = !IsBroken;
	}

	[ContextMenu("close")]
	public void AnimClose () {
		SetAnim ("front_1", "back_1", false);
	}

	public void AnimHeal() {
		SetAnim ("front_2", "back_2", true);
	}

	[ContextMenu("open")]
	public void AnimOpen() {
		SetAnim ("front_3", "back_3", false);
	}

	[ContextMenu("damage")]
	public void AnimDamage () {
		SetAnim ("front_0", "damage", false);
	}

	public void AnimIdle() {
		SetAnim ("front_0", "back_0", false);
	}

	#endregion

	public float GetCurrentAnimTime() {
		return trackEntryFront.trackTime;
	}

	/// <summary>
	/// Called with true when there is no power. The capsule lowers, and MoveCapsule then stops the
	/// healing when it reaches the bottom.
	/// </summary>
	private void NotifyNoEnergy(bool notWorking) {
		gotPower = !notWorking;
		SetContainerLight ();
		if (!gotPower) {
			CapsuleDown (queueAction, player);
		}
	}

	public void CapsuleDown(Player.Action previousAction, Player playerInside) {
		player = playerInside;
		
		queueAction = previousAction;
		capsuleTargetY = capsuleMinY;
		if (capsuleMoving) {
			StopCoroutine ("MoveCapsule");
		}
		StartCoroutine("MoveCapsule");
	}
	public void CapsuleUp(Player.Action previousAction, Player playerInside, bool fastUp) {
		player = playerInside;
		// player is dereferenced here, so callers must pass a non-null player.
		Debug.Log ("capsule up " + player.type.ToString() + ", fast up " + fastUp);
		queueAction = previousAction;
		capsuleTargetY = capsuleMaxY;
		// The fast path skips the movement and close animation: it snaps to the top, starts the
		// heal loop two seconds in and puts the player at the capsule's node.
		if (!fastUp) {
			AnimClose ();
			if (capsuleMoving)
			{
				StopCoroutine ("MoveCapsule");
			}
			StartCoroutine ("MoveCapsule");
		}
		else
		{
			MoveCapsuleOnStart (capsuleMaxY);
			AnimHeal ();
			SetAnimTime (2, false);
			player.playerPosition = CapsuleNode.NodePos;
		}
	}

	private void SetContainerLight() {
		// Priority is repairing, then broken, then no power, then working.
		if (isRepairing)
		{
			lightAnimator.Play ("capsuleLightRepairing");
		}
		else if (IsBroken)
		{
			lightAnimator.Play ("capsuleLightNotWorking");
		}
		else if (!gotPower)
		{
			lightAnimator.Play ("capsuleLightNoPower");
		}
		else
		{
			lightAnimator.Play ("capsuleLightWorking");
		}
	}

	public void Repair () {
		Debug.Log ("repair");
        repairStartTime = GameManager.GameTime;
        // Duration is RepairFactor times the cost, and the cost is taken from the electro store as
        // soon as the repair starts.
        repairFinishTime = repairStartTime + TimeSettings.RepairFactor * repairElectroCost;
        GameManager.ElectroContainer.ResourcesCount -= repairElectroCost;
        isRepairing = true;
        StartCoroutine ("RepairRoutine");
    }


	/// <summary>
	/// Steps the Y toward the target, scaled by game speed and fast-forward, and snaps once within
	/// 0.015. At the bottom it plays open unless broken, and stops healing if the capsule is broken
	/// or has no power.
	/// </summary>
	private IEnumerator MoveCapsule() {
		capsuleMoving = true;
		while (!MathTools.Approximation (transform.position.y, capsuleTargetY, 0.015f))
		{
			capsulePos.y = Mathf.MoveTowards (transform.position.y, capsuleTargetY, capsuleMoveSpeed * Time.deltaTime 
			                                 * GameManager.GameSpeed * GameManager.FastForwardSpeed);
			transform.position = capsulePos;
			yield return deleyFrame;
		}
		capsulePos.y = capsuleTargetY;
		transform.position = capsulePos;
		if (capsuleTargetY == capsuleMinY)
		{
			
			if (!IsBroken)
			{
				AnimOpen ();
			}
			if (IsBroken || !gotPower)
			{
				HealPlayer(false);
			}
		}
		capsuleMoving = false;
	}

	private void MoveCapsuleOnStart(float target) {
		capsulePos.y = target;
		transform.position = capsulePos;
	}

	private void HealPlayer (bool heal) {		
		if (player != null)
		{
			player.isHealing = heal;
		}
	}

	/// <summary>
	/// Wood, food and electro dump or work actions go through the matching Choose method, and any
	/// other action is set directly. The player then returns to the walking sorting layer and the
	/// reference is cleared.
	/// </summary>
	private void RealasePlayer () {
		HealPlayer (false);
		if (player != null)
		{
			if (queueAction == Player.Action.DumpWood || queueAction == Player.Action.WorkWood)
			{
				player.ChooseWood ();
			}
			else if (queueAction == Player.Action.DumpFood || queueAction == Player.Action.WorkFood)
			{
				player.ChooseFood ();
			}
			else if (queueAction == Player.Action.DumpElectro || queueAction == Player.Action.WorkElectro)
			{
				player.ChooseElectro ();
			}
			else
			{
				player.SetAction (queueAction);
			}
			LeaveLayer ();
			player = null;
		}
	}

	public void LeaveLayer() {
		if (player != null)
		{
			player.GetComponent<MeshRenderer> ().sortingOrder = GamePlayerSettings.WalkingLayer;
		}
	}

	private IEnumerator RepairRoutine () {
		SetContainerLight ();
		while (isRepairing)
		{
			yield return deleyFrame;
			float diff = repairFinishTime - repairStartTime;
			float curDiff = repairFinishTime - GameManager.GameTime;
			// Same formula as the upgrade progress: one minus the remaining share of the repair's
			// duration.
			repairProgress = (100 - (curDiff * 100) / diff) / 100;
			if (repairProgress >= 1f)
			{
				isRepairing = false;
				// Goes through the IsBroken setter, which re-adds the capsule to WorkingCapsules
				// and raises it or sets it idle.
				IsBroken = false;
				SymmetryLevel = 0;
				ApplicationEvents.OnWorldSpaceCanvasUpdate.Invoke ();
				AudioManager.Instance.SetPositionAndPlay (AudioManager.Instance.game_repairDone, gameObject.transform.position);
				GameServicesManager.Instance.UnlockAchievement (GameServicesManager.AchievementsID.handyman);
			}
		}
	}
}
