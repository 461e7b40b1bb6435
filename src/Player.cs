/*
 * Drives one colonist: a per-frame state machine that walks the character to a waypoint node
 * picked from its current action, then runs a coroutine for the work at that node (gathering and
 * delivering wood, food or electro, eating, resting in a capsule, learning, or charging
 * batteries). Assigning CurrentAction joins a node through Waypoints. Update moves the character
 * toward its queue slot on that node. DoAction starts the matching coroutine once the character is
 * within 0.1 units and, for queued actions, first in line. Most coroutines end by calling
 * SetAction with the next step, which forms endless gather/deliver loops. State is copied to and
 * from SaveManager on save and load, global events pause work or cut power, and the death, burial,
 * revival and eaten-body paths change flags, colour and visibility.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Expects a Renderer, MeshRenderer, AnimationController and GlitchController on the same
/// GameObject. Revive also reaches EatLevelController, LifeLevelController and
/// TemperatureLevelController there, and Die reaches TemperatureLevelController. Per-character save
/// data lives in SaveManager.Instance.SaveData.players, keyed by type.ToString().
/// </summary>
public class Player : MonoBehaviour {
    /// <summary>
    /// Work/Dump pairs form the resource loops: each gather routine ends by setting the Dump action
    /// and each delivery routine ends by setting the Work action. The four Learn values share one
    /// terminal type, and LearnRoutine tells them apart. Eat and Rest are interruptions that return
    /// to LastAction afterwards.
    /// </summary>
    public enum Action {
        Wait,
        WorkWood,
        DumpWood,
        WorkFood,
        DumpFood,
        WorkElectro,
        DumpElectro,
        WorkBattery,
        LearnFood,
        LearnWood,
        LearnElectro,
        LearnBattery,
        Eat,
        Rest,
        FlyAway,
        CapsuleExit
    }

    /// <summary>
    /// Its string form is the key into SaveData.players, and it also decides which story event
    /// brings this character into the game.
    /// </summary>
    public PlayerData.CharacterTypes type;


    /// <summary>
    /// One cached yield instruction that every coroutine reuses to wait a single frame, so no new
    /// object is allocated each frame.
    /// </summary>
    WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

    private Renderer m_Rend;

    /// <summary>
    /// Cached on first use. ChangeColor and BackOriginalColor write the "_Color" of its
    /// sharedMaterial, so the colour is set on the shared material rather than on a per-renderer
    /// copy.
    /// </summary>
    private Renderer Rend {
        get {
            if (m_Rend == null) {
                m_Rend = GetComponent<Renderer>();
            }

            return m_Rend;
        }
    }

    private Renderer m_MeshRend;

    /// <summary>
    /// Its sortingOrder is switched between the walking, working and capsule layers by the routines
    /// below.
    /// </summary>
    public Renderer MeshRend {
        get {
            if (m_MeshRend == null) {
                m_MeshRend = GetComponent<MeshRenderer>();
            }

            return m_MeshRend;
        }
    }

    /// <summary>
    /// Parking position for a disposed body. ChangeColor moves a disposed character here, and
    /// LoadPlayer uses an exact match with it to tell a removed body (hidden) from one still lying
    /// where it died (die animation).
    /// </summary>
    private Vector3 deadManPos = new Vector3(-10, -25, 0);
    /// <summary>
    /// Size and offsets for mouseCollider, applied every frame by SetMouseTrigger. The dead box is
    /// wide and low (2.80 × 0.90) where the standing box is narrow and tall (1.43 × 2.14), and each
    /// state has a separate offset for facing left and facing right.
    /// </summary>
    private Vector2 colliderDeadLeftOffset = new Vector2(-0.9534779f, 0.3384533f);
    private Vector2 collideDeadSize = new Vector2(2.799961f, 0.904994f);
    private Vector2 collideDeadRightOffset = new Vector2(0.8923607f, 0.2966242f);
    private Vector2 collideLeftOffset = new Vector2(-0.1796417f, 0.9554319f);
    private Vector2 colliderSize = new Vector2(1.433548f, 2.138951f);
    private Vector2 collideRightOffset = new Vector2(0.1464081f, 0.9554319f);

    private GlitchController m_glitchController;

    /// <summary>
    /// Cached lazily. The SymmetryLevel setter and Revive both trigger a glitch through it.
    /// </summary>
    public GlitchController GlitchController {
        get {
            if (m_glitchController == null) {
                m_glitchController = gameObject.GetComponent<GlitchController>();
            }
            return m_glitchController;
        }
    }

    /// <summary>
    /// Range only limits values typed in the Inspector. Code writes go through the skill
    /// properties, whose setters clamp to 0..1.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField] private float m_woodSkill;

    [Range(0f, 1f)]
    [SerializeField] private float m_foodSkill;

    [Range(0f, 1f)]
    [SerializeField] private float m_electroSkill;

    [Range(0f, 1f)]
    [SerializeField] private float m_batterySkill;

    /// <summary>
    /// The setter clamps after storing, so an out-of-range write never stays in place. For example,
    /// Revive subtracting 0.2 from 0.15 gives -0.05, which is stored as 0.
    /// </summary>
    public float WoodSkill {
        get { return m_woodSkill; }
        set {
            m_woodSkill = value;

            if (m_woodSkill > 1) {
                m_woodSkill = 1;
            }

            if (m_woodSkill < 0) {
                m_woodSkill = 0;
            }
        }
    }

    public float FoodSkill {
        get { return m_foodSkill; }
        set {
            m_foodSkill = value;

            if (m_foodSkill > 1) {
                m_foodSkill = 1;
            }

            if (m_foodSkill < 0) {
                m_foodSkill = 0;
            }
        }
    }

    public float ElectroSkill {
        get { return m_electroSkill; }
        set {
            m_electroSkill = value;

            if (m_electroSkill > 1) {
                m_electroSkill = 1;
            }

            if (m_electroSkill < 0) {
                m_electroSkill = 0;
            }
        }
    }

    public float BatterySkill {
        get { return m_batterySkill; }
        set {
            m_batterySkill = value;

            if (m_batterySkill > 1) {
                m_batterySkill = 1;
            }

            if (m_batterySkill < 0) {
                m_batterySkill = 0;
            }
        }
    }

    /// <summary>
    /// Carried loads kept as floats. The gather and delivery routines lerp them fractionally and
    /// move one whole unit to or from a node or container each time the integer part changes.
    /// </summary>
    public float woodCount;
    public float foodCount;
    public float electroCount;

    /// <summary>
    /// The field is public, so direct writes to it skip the clamp in EatLevel. Only writes through
    /// the property are kept within 0..1.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
    public float m_eatLevel;

    /// <summary>
    /// Clamps to 0..1. EatRoutine adds to it in steps and stops once this clamp holds it at 1.
    /// </summary>
    public float EatLevel {
        get { return m_eatLevel; }
        set {
            m_eatLevel = value;

            if (m_eatLevel < 0) {
                m_eatLevel = 0;
            } else if (m_eatLevel > 1) {
                m_eatLevel = 1;
            }
        }
    }

    [Range(0f, 1f)]
    [SerializeField]
    public float m_restLevel;

    /// <summary>
    /// Clamps to 0..1. RestRoutine lerps it up to 1, and SymmetryMultiplier compares it with 0.22.
    /// </summary>
    public float RestLevel {
        get { return m_restLevel; }
        set {
            m_restLevel = value;

            if (m_restLevel < 0) {
                m_restLevel = 0;
            } else if (m_restLevel > 1) {
                m_restLevel = 1;
            }
        }
    }

    [SerializeField]
    [Range(0f, 1f)]
    public float m_bodyTemp;

    /// <summary>
    /// Clamps to 0..1 on every write, including the load from save and the reset in Revive.
    /// </summary>
    public float BodyTemp {
        get { return m_bodyTemp; }
        set {
            m_bodyTemp = value;

            if (m_bodyTemp < 0) {
                m_bodyTemp = 0;
            } else if (m_bodyTemp > 1) {
                m_bodyTemp = 1;
            }
        }
    }

    public int m_DialogIndex;

    /// <summary>
    /// Reading has a side effect: the getter raises the stored index to a floor set by game time
    /// and never lowers it. Between KeyEventTime1 and KeyEventTime2 an index below 5 becomes 5, and
    /// from KeyEventTime2 on an index below 10 becomes 10. For example, 3 becomes 5 in the first
    /// window, 7 becomes 10 later, and 12 stays 12. No promotion happens while
    /// DialogManager.Instance is null.
    /// </summary>
    public int DialogIndex {
        get {
            if (DialogManager.Instance != null) {
                if (GameManager.GameTime >= DialogManager.Instance.KeyEventTime1 && GameManager.GameTime < DialogManager.Instance.KeyEventTime2 && m_DialogIndex < 5) {
                    m_DialogIndex = 5;
                } else if (GameManager.GameTime >= DialogManager.Instance.KeyEventTime2 && m_DialogIndex < 10) {
                    m_DialogIndex = 10;
                }
            }
            return m_DialogIndex;
        }
        set { m_DialogIndex = value; }
    }

    public float m_SymmetryLevel;

    /// <summary>
    /// The getter reports 0 for a dead character whatever is stored, so HandleSaveData saves 0 for
    /// the dead. The setter clamps to 0..1 and then reads back through the getter, so the glitch
    /// fires only for a living character at exactly 1; for example, a write of 1.3 is clamped to 1
    /// and fires it.
    /// </summary>
    public float SymmetryLevel {
        get {
            if (isDead) {
                return 0;
            }

            return m_SymmetryLevel;
        }
        set {
            m_SymmetryLevel = value;

            if (m_SymmetryLevel < 0) {
                m_SymmetryLevel = 0;
            } else if (m_SymmetryLevel > 1) {
                m_SymmetryLevel = 1;
            }

            if (SymmetryLevel == 1) {
                GlitchController.ActivateGlitch();
            }
        }
    }

    /// <summary>
    /// A value chosen by difficulty and by whether RestLevel is at least 0.22. Rested characters
    /// get Hard 1, Medium 0.85 and Easy 0.7; tired ones get 0.5, 0.4 and 0.3. For example, Medium
    /// with RestLevel 0.1 gives 0.4. Any other difficulty value falls through to 1.
    /// </summary>
    public float SymmetryMultiplier {
        get {
            if (RestLevel >= 0.22f) {
                if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Hard) {
                    return 1;
                } else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Medium) {
                    return 0.85f;
                } else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Easy) {
                    return 0.7f;
                }
            } else {
                if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Hard) {
                    return 0.5f;
                } else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Medium) {
                    return 0.4f;
                } else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Easy) {
                    return 0.3f;
                }
            }
            return 1f;
        }
    }

    /// <summary>
    /// While true, Update stops moving the character and DoAction passes true to Walk.
    /// </summary>
    public bool guiOpen;
    public bool m_isDead;

    /// <summary>
    /// Every assignment, even of the same value, runs CheckGameOver and rebuilds the characters
    /// panel. This includes the assignment in LoadPlayer.
    /// </summary>
    public bool isDead {
        get { return m_isDead; }
        set {
            m_isDead = value;
            GameManager.Instance.CheckGameOver();
            CharactersPanel.Instance.SetPanelObjects();
        }
    }

    /// <summary>
    /// Gate for DoAction: once a routine has started this is true and DoAction does nothing. In
    /// this class only SetAction sets it back to false, so each action ends by going through
    /// SetAction.
    /// </summary>
    public bool doingAction;
    public bool isKneeling;
    public bool animationPlaying;

    /// <summary>
    /// inner variable to keep track if the powerlevel is zero
    /// </summary>
    private bool noEnergy;

    /// <summary>
    /// inner variables to keep track if the game is paused
    /// </summary>
    private bool pause;

    /// <summary>
    /// Passed to the capsule in RestRoutine, and RestLevel only rises while it is true. It also
    /// makes SetAction ignore a repeated Rest request and hand other requests to the capsule.
    /// </summary>
    public bool isHealing;

    [SerializeField] private BoxCollider2D mouseCollider;

    public Node m_targetNode;

    /// <summary>
    /// Stores the old target in previousNode before replacing it, even when the new value is null.
    /// Update uses that pair to decide whether the character may move vertically straight away.
    /// </summary>
    public Node TargetNode {
        get { return m_targetNode; }
        set {
            previousNode = TargetNode;
            m_targetNode = value;
        }
    }

    public Node previousNode;

    /// <summary>Where the colonist goes on to from a powerplant entrance (set by Waypoints.JoinNode).</summary>
    public Node nextNode;

    /// <summary>
    /// Recomputed every Update from the target node's queue slot, or set to the current position
    /// when there is no target.
    /// </summary>
    [HideInInspector] public Vector3 targetNodePos;
    /// <summary>
    /// Working copy written to transform.position. Update takes x fresh from the transform each
    /// frame but carries y over from the previous frame, and LoadPlayer and ChangeColor set both
    /// coordinates.
    /// </summary>
    public Vector3 playerPosition;

    /// <summary>
    /// Carrying capacity is skill times MaxResourcesCapacity, rounded. For example, skill 0.37 with
    /// capacity 10 gives 3.7, which rounds to 4. Mathf.RoundToInt sends an exact .5 to the even
    /// number, so 2.5 becomes 2.
    /// </summary>
    int CurrentWoodCapacity {
        get { return Mathf.RoundToInt(WoodSkill * GamePlayerSettings.MaxResourcesCapacity); }
    }

    int CurrentFoodCapacity {
        get { return Mathf.RoundToInt(FoodSkill * GamePlayerSettings.MaxResourcesCapacity); }
    }

    int CurrentElectroCapacity {
        get { return Mathf.RoundToInt(ElectroSkill * GamePlayerSettings.MaxResourcesCapacity); }
    }

    /// <summary>
    /// Set only by the Work and Dump cases of CurrentAction, and to Wait in Start.
    /// GetBatteryRoutine keeps running only while this equals WorkBattery.
    /// </summary>
    Action m_CurrentWork;

    public Action CurrentWork {
        get { return m_CurrentWork; }
        set {
            m_CurrentWork = value;
        }
    }

    /// <summary>
    /// The action to return to after eating or resting. EatRoutine resumes it, and RestRoutine
    /// passes it to the capsule.
    /// </summary>
    public Action m_LastAction;

    public Action LastAction {
        get { return m_LastAction; }
        set {
            m_LastAction = value;
        }
    }

    [SerializeField]
    Action m_currentAction;

    /// <summary>
    /// LastAction takes the outgoing action unless that action was Rest or Eat. So Work→Eat→Rest
    /// still leaves Work as the action to resume. The new value then joins its node through
    /// Waypoints on every assignment, even when the action is unchanged. Any action not listed in
    /// the switch keeps the old target.
    /// </summary>
    public Action CurrentAction {
        get { return m_currentAction; }
        set {
            if (CurrentAction != Action.Rest && CurrentAction != Action.Eat) {
                LastAction = CurrentAction;
            }

            m_currentAction = value;

            switch (CurrentAction) {
                case Action.CapsuleExit:

                    // Logged so the action restored from save can be traced for this character.
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.CapsuleExit, this);
                    Debug.Log(type.ToString() + " action " + value.ToString());
                    break;

                case Action.Wait:
                    // Leaves every node queue first so no slot stays held, then clears the target
                    // so Update holds the character in place.
                    Waypoints.Instance.LeaveNodes(this);
                    TargetNode = null;
                    break;

                case Action.FlyAway:
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.Ship, this);
                    break;

                case Action.Eat:
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.FoodRecive, this);
                    break;

                case Action.Rest:
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.Capsule, this);
                    break;

                // All four learn actions go to the same terminal type. LearnRoutine later reads
                // CurrentAction to know which skill to raise.
                case Action.LearnFood:
                case Action.LearnWood:
                case Action.LearnElectro:
                case Action.LearnBattery:
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.LearnTerminal, this);
                    break;

                case Action.WorkWood:
                    CurrentWork = Action.WorkWood;
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.Tree, this);
                    break;

                case Action.DumpWood:
                    CurrentWork = Action.DumpWood;
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.WoodDump, this);
                    break;

                case Action.WorkFood:
                    CurrentWork = Action.WorkFood;
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.LabTerminal, this);
                    break;

                case Action.DumpFood:
                    CurrentWork = Action.DumpFood;
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.FoodDump, this);
                    break;

                case Action.WorkElectro:
                    CurrentWork = Action.WorkElectro;
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.Wastes, this);
                    break;

                case Action.DumpElectro:
                    CurrentWork = Action.DumpElectro;
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.WastesDump, this);
                    break;

                case Action.WorkBattery:
                    CurrentWork = Action.WorkBattery;
                    TargetNode = Waypoints.Instance.JoinNode(Node.Type.PowerplantTerminal, this);
                    break;

            }
        }
    }

    [HideInInspector]
    public AnimationController animationController;

    /// <summary>
    /// Subscriptions are made in Awake, which runs before Start may deactivate the object. An
    /// inactive, not-yet-arrived character therefore still receives the story event that activates
    /// it. OnDestroy removes the same four handlers.
    /// </summary>
    void Awake() {
        animationController = GetComponent<AnimationController>();

        ApplicationEvents.OnGamePause += HandlePause;
        ApplicationEvents.OnNoPower += HandleNoEnergy;
        ApplicationEvents.OnSave += HandleSaveData;
        ApplicationEvents.OnStoryEvent += HandleStoryEvent;
    }

    /// <summary>
    /// The stored flag stops healing in RestRoutine and food gathering in GetFoodRoutine while
    /// there is no power.
    /// </summary>
    void HandleNoEnergy(bool noEnergy) {
        this.noEnergy = noEnergy;
    }

    /// <summary>
    /// Every routine reads this flag. While it is set they only yield frames and make no progress.
    /// </summary>
    void HandlePause(bool pause) {
        this.pause = pause;
    }

    /// <summary>
    /// Each character arrives at most once: a block acts only when the event matches this
    /// character's type and no save entry exists yet. It creates the entry with a spawn X, the base
    /// Y, a flag and a starting action, then activates the object and loads from that new entry.
    /// Mark starts on WorkBattery and Richard on WorkElectro, both at their own spawn X; the others
    /// start on Eat at Mark's spawn X. Mark's entry passes false for the flag and the others pass
    /// true.
    /// </summary>
    void HandleStoryEvent(StoryEvent.Type storyType) {
        if (storyType == StoryEvent.Type.MarkEnter && type == PlayerData.CharacterTypes.Mark && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.MarkSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, false, Action.WorkBattery));
            // The object is activated before LoadPlayer so that loading and the node joining
            // triggered by CurrentAction happen on a live character.
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }

        if (storyType == StoryEvent.Type.RichardEnter && type == PlayerData.CharacterTypes.Richard && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.RichardSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, true, Action.WorkElectro));
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }

        if (storyType == StoryEvent.Type.AnnaEnter && type == PlayerData.CharacterTypes.Anna && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.MarkSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, true, Action.Eat));
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }

        if (storyType == StoryEvent.Type.DesmondEnter && type == PlayerData.CharacterTypes.Desmond && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.MarkSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, true, Action.Eat));
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }

        if (storyType == StoryEvent.Type.JacobEnter && type == PlayerData.CharacterTypes.Jacob && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.MarkSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, true, Action.Eat));
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }

        if (storyType == StoryEvent.Type.JohnEnter && type == PlayerData.CharacterTypes.John && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.MarkSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, true, Action.Eat));
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }

        if (storyType == StoryEvent.Type.JuliettEnter && type == PlayerData.CharacterTypes.Juliett && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.MarkSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, true, Action.Eat));
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }

        if (storyType == StoryEvent.Type.KateEnter && type == PlayerData.CharacterTypes.Kate && !SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players.Add(type.ToString(), new PlayerData(type, GamePlayerSettings.MarkSpawnPointPosX, GamePlayerSettings.BasePlayerPosY, true, Action.Eat));
            gameObject.SetActive(true);
            animationController.Walk(false);
            LoadPlayer();
        }
    }

    /// <summary>
    /// Starts from white and no current work. A character with a save entry is restored; one
    /// without is hidden until its story event adds the entry.
    /// </summary>
    void Start() {
        targetNodePos = transform.position;
        BackOriginalColor();
        CurrentWork = Action.Wait;

        if (SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            LoadPlayer();
        } else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restores every saved field. The indexer throws if there is no entry, so both callers check
    /// ContainsKey first. isDead is loaded before SymmetryLevel, so a dead character's getter
    /// returns 0 and the glitch in the setter does not fire. The clamping setters also bring any
    /// out-of-range saved values back into range.
    /// </summary>
    void LoadPlayer() {
        Debug.Log(type.ToString() + " load save ");

        isDead = SaveManager.Instance.SaveData.players[type.ToString()].isDead;
        playerPosition = new Vector3(SaveManager.Instance.SaveData.players[type.ToString()].currentPositionX, SaveManager.Instance.SaveData.players[type.ToString()].currentPositionY, 0);
        transform.position = playerPosition;
        BodyTemp = SaveManager.Instance.SaveData.players[type.ToString()].bodyTemp;
        EatLevel = SaveManager.Instance.SaveData.players[type.ToString()].eatLevel;
        RestLevel = SaveManager.Instance.SaveData.players[type.ToString()].restLevel;
        SymmetryLevel = SaveManager.Instance.SaveData.players[type.ToString()].symmetryLevel;

        // A dead body parked at deadManPos was already buried or eaten, so it stays hidden. Any
        // other dead body plays its die animation where it lies.
        if (isDead) {

            if (playerPosition == deadManPos) {
                gameObject.SetActive(false);
            } else {
                animationController.PlayDie();
            }
        }

        Debug.Log(type.ToString() + " load anim time " + SaveManager.Instance.SaveData.players[type.ToString()].currentAnimTime);

        animationController.SetAnimTime(SaveManager.Instance.SaveData.players[type.ToString()].currentAnimation, SaveManager.Instance.SaveData.players[type.ToString()].currentAnimLoop, SaveManager.Instance.SaveData.players[type.ToString()].currentAnimTime, false);
        animationController.insideSkinName = SaveManager.Instance.SaveData.players[type.ToString()].indoorSkin;
        animationController.FaceLeft = SaveManager.Instance.SaveData.players[type.ToString()].faceLeft;

        isHealing = SaveManager.Instance.SaveData.players[type.ToString()].isHealing;
        WoodSkill = SaveManager.Instance.SaveData.players[type.ToString()].woodSkill;
        FoodSkill = SaveManager.Instance.SaveData.players[type.ToString()].foodSkill;
        ElectroSkill = SaveManager.Instance.SaveData.players[type.ToString()].electroSkill;
        BatterySkill = SaveManager.Instance.SaveData.players[type.ToString()].batterySkill;
        woodCount = SaveManager.Instance.SaveData.players[type.ToString()].woodCount;
        foodCount = SaveManager.Instance.SaveData.players[type.ToString()].foodCount;
        electroCount = SaveManager.Instance.SaveData.players[type.ToString()].electroCount;
        // Assigning CurrentAction joins the saved action's node and writes the previous action
        // into LastAction. The next line must come after it so that the saved LastAction replaces
        // that value.
        CurrentAction = SaveManager.Instance.SaveData.players[type.ToString()].currentAction;
        LastAction = SaveManager.Instance.SaveData.players[type.ToString()].lastAction;
        // Written straight to the field; the getter may still raise it to the time-based floor on
        // the next read.
        DialogIndex = SaveManager.Instance.SaveData.players[type.ToString()].dialogIndex;
        Debug.Log(type.ToString() + " is healing " + isHealing + ", last action " + LastAction.ToString() + ", current action " + CurrentAction);
    }

    /// <summary>
    /// Writes back only when an entry exists, so characters who have not arrived yet get no entry.
    /// SymmetryLevel and DialogIndex are read through their getters, so a dead character saves 0
    /// symmetry and the dialog index may be raised just before it is saved.
    /// </summary>
    void HandleSaveData() {
        if (SaveManager.Instance.SaveData.players.ContainsKey(type.ToString())) {
            SaveManager.Instance.SaveData.players[type.ToString()].isDead = isDead;
            SaveManager.Instance.SaveData.players[type.ToString()].bodyTemp = BodyTemp;
            SaveManager.Instance.SaveData.players[type.ToString()].eatLevel = EatLevel;
            SaveManager.Instance.SaveData.players[type.ToString()].restLevel = RestLevel;
            SaveManager.Instance.SaveData.players[type.ToString()].symmetryLevel = SymmetryLevel;

            SaveManager.Instance.SaveData.players[type.ToString()].indoorSkin = animationController.insideSkinName;
            SaveManager.Instance.SaveData.players[type.ToString()].currentAnimation = animationController.currentAnimName;
            SaveManager.Instance.SaveData.players[type.ToString()].currentAnimTime = animationController.GetCurrentAnimTime();
            SaveManager.Instance.SaveData.players[type.ToString()].currentAnimLoop = animationController.isLooping;

            SaveManager.Instance.SaveData.players[type.ToString()].currentAction = CurrentAction;
            SaveManager.Instance.SaveData.players[type.ToString()].lastAction = LastAction;
            SaveManager.Instance.SaveData.players[type.ToString()].currentPositionX = transform.position.x;
            SaveManager.Instance.SaveData.players[type.ToString()].currentPositionY = transform.position.y;
            SaveManager.Instance.SaveData.players[type.ToString()].faceLeft = animationController.FaceLeft;

            SaveManager.Instance.SaveData.players[type.ToString()].isHealing = isHealing;
            SaveManager.Instance.SaveData.players[type.ToString()].woodSkill = WoodSkill;
            SaveManager.Instance.SaveData.players[type.ToString()].foodSkill = FoodSkill;
            SaveManager.Instance.SaveData.players[type.ToString()].electroSkill = ElectroSkill;
            SaveManager.Instance.SaveData.players[type.ToString()].batterySkill = BatterySkill;
            SaveManager.Instance.SaveData.players[type.ToString()].woodCount = woodCount;
            SaveManager.Instance.SaveData.players[type.ToString()].foodCount = foodCount;
            SaveManager.Instance.SaveData.players[type.ToString()].electroCount = electroCount;
            SaveManager.Instance.SaveData.players[type.ToString()].dialogIndex = DialogIndex;
        }
    }

    /// <summary>
    /// Removing the handlers keeps the static events from calling into a destroyed component. The
    /// material colour is also put back to white.
    /// </summary>
    void OnDestroy() {
        StopAllCoroutines();
        ApplicationEvents.OnStoryEvent -= HandleStoryEvent;
        ApplicationEvents.OnGamePause -= HandlePause;
        ApplicationEvents.OnNoPower -= HandleNoEnergy;
        ApplicationEvents.OnSave -= HandleSaveData;
        BackOriginalColor();
    }

    /// <summary>
    /// The click box is updated before the dead check, so a dead body's box still follows its
    /// facing.
    /// </summary>
    void Update() {
        SetMouseTrigger();
        if (isDead) {
            return;
        }

        float reachDistance;
        // With no target the character stays where it is, and the zero reach means vertical
        // movement only happens through the same-group check.
        if (TargetNode != null) {
            targetNodePos = TargetNode.GetMyQueuePosition(this);
            reachDistance = TargetNode.nodeReach;
        } else {
            targetNodePos = transform.position;
            reachDistance = 0f;
        }

        // Paused or GUI-open frames freeze movement, but DoAction still runs below.
        if (!guiOpen && !pause) {
            //come to target node
            playerPosition.x = Mathf.MoveTowards(transform.position.x, targetNodePos.x, Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed *
                GamePlayerSettings.PlayerMoveSpeed);

            // Vertical movement: between nodes of one group the character moves straight toward
            // the target height. Otherwise it first walks at BasePlayerPosY and only climbs once
            // it is within nodeReach on x. For example, with the target at x 5 and reach 0.5, a
            // character at x 3 heads for the base height, and one at x 4.6 heads for the target
            // height.
            if (Waypoints.Instance.IsSameGroup(previousNode, TargetNode)) {
                playerPosition.y = Mathf.MoveTowards(playerPosition.y, targetNodePos.y, Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed * GamePlayerSettings.PlayerMoveSpeed);
            } else if (Mathf.Abs(transform.position.x - targetNodePos.x) <= reachDistance) {
                playerPosition.y = Mathf.MoveTowards(playerPosition.y, targetNodePos.y, Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed * GamePlayerSettings.PlayerMoveSpeed);
            } else {
                playerPosition.y = Mathf.MoveTowards(playerPosition.y, GamePlayerSettings.BasePlayerPosY, Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed * GamePlayerSettings.PlayerMoveSpeed);
            }

            transform.position = playerPosition;
        }

        DoAction();
    }

    /// <summary>
    /// Arrival means within 0.1 units in full 3D distance, so y must also match. A character that
    /// has arrived but is not first in a queue leaves doingAction false and re-checks every frame
    /// while standing idle.
    /// </summary>
    void DoAction() {
        if (doingAction == false) {

            if (Vector3.Distance(transform.position, targetNodePos) < 0.1f) {

                animationController.PlayIdle();

                // PowerplantEnter is a pass-through node: the colonist goes on to the node stored
                // in its nextNode, and that link is cleared so it is used only once.
                if (TargetNode != null && TargetNode.nodeType == Node.Type.PowerplantEnter) {
                    TargetNode = nextNode;
                    // The position is set here, but Update recomputes it from the new node's queue
                    // slot on the next frame anyway.
                    targetNodePos = TargetNode.NodePos;
                    nextNode = null;
                    return;
                }

                switch (CurrentAction) {

                    // CapsuleExit and Wait simply stand idle, with doingAction true until another
                    // SetAction call.
                    case Action.CapsuleExit:
                        animationController.PlayIdle();
                        doingAction = true;
                        break;

                    case Action.Wait:
                        animationController.PlayIdle();
                        doingAction = true;
                        break;

                    // CheckFlyAway runs once, when this character first arrives at its ship node.
                    case Action.FlyAway:
                        animationController.PlayIdle();
                        doingAction = true;
                        Debug.Log("Player  " + type + " ready to fly away");
                        GameManager.Instance.CheckFlyAway();
                        break;

                    // Only the front of the food queue eats. Characters behind it keep re-checking
                    // each frame until they reach index 0.
                    case Action.Eat:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            StartCoroutine("EatRoutine");
                        }
                        break;

                    // At the front of a capsule queue: a working, powered capsule starts resting.
                    // A broken but powered one makes the character request Rest again, which calls
                    // Waypoints.JoinNode for a capsule node again. An unpowered capsule makes it
                    // wait and re-check each frame. Arriving at a CapsuleQueue node also requests
                    // Rest again. SetAction ignores these repeat requests while isHealing is true.
                    case Action.Rest:
                        if (TargetNode.nodeType == Node.Type.Capsule && TargetNode.GetMyQueueIndex(this) == 0 && !TargetNode.capsule.IsBroken && TargetNode.capsule.gotPower) {
                            doingAction = true;
                            animationController.PlayIdle(true);
                            Debug.Log("starting rest routine");
                            StartCoroutine("RestRoutine");
                        } else if (TargetNode.nodeType == Node.Type.Capsule && TargetNode.GetMyQueueIndex(this) == 0 && TargetNode.capsule.IsBroken && TargetNode.capsule.gotPower) {
                            SetAction(Action.Rest);
                        } else if (TargetNode.nodeType == Node.Type.CapsuleQueue) {
                            SetAction(Action.Rest);
                        }
                        break;

                    // doingAction is set before the node type is checked, so at an unexpected node
                    // the message is logged once and the character stays idle until SetAction is
                    // called.
                    case Action.WorkFood:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            if (TargetNode.nodeType == Node.Type.LabTerminal) {
                                StartCoroutine("GetFoodRoutine");
                            } else {
                                Debug.Log("unknown node for work food");
                            }
                        }
                        break;

                    case Action.DumpFood:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            if (TargetNode.nodeType == Node.Type.FoodDump) {
                                StartCoroutine("DumpFoodRoutine");
                            } else {
                                Debug.Log("unknown node for work food");
                            }
                        }
                        break;

                    case Action.WorkWood:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            if (TargetNode.nodeType == Node.Type.Tree) {
                                animationController.PlayWoodWork();
                                StartCoroutine("GetWoodRoutine");
                            } else {
                                Debug.Log("unknown node for work wood");
                            }
                        }
                        break;

                    case Action.DumpWood:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            if (TargetNode.nodeType == Node.Type.WoodDump) {
                                animationController.PlayUnload();
                                StartCoroutine("DumpWoodRoutine");
                            } else {
                                Debug.Log("unknown node for work wood");
                            }
                        }
                        break;

                    // The unload animation starts before the node check, unlike the wood case
                    // where it starts only at the correct node.
                    case Action.WorkElectro:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            animationController.PlayUnload();
                            if (TargetNode.nodeType == Node.Type.Wastes) {
                                StartCoroutine("GetElectroRoutine");
                            } else {
                                Debug.Log("unknown node for work electro");
                            }
                        }
                        break;

                    case Action.DumpElectro:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            animationController.PlayUnload();
                            if (TargetNode.nodeType == Node.Type.WastesDump) {
                                StartCoroutine("DumpElectroRoutine");
                            } else {
                                Debug.Log("unknown node for work electro");
                            }
                        }
                        break;

                    // Here the node type is checked before the queue index. At an unexpected node
                    // doingAction stays false, so the message is logged on every frame while the
                    // character stands there.
                    case Action.WorkBattery:
                        if (TargetNode.nodeType == Node.Type.PowerplantTerminal) {
                            if (TargetNode.GetMyQueueIndex(this) == 0) {
                                animationController.PlayWorkTerminal();
                                doingAction = true;
                                StartCoroutine("GetBatteryRoutine");
                            }
                        } else {
                            Debug.Log("unknown node for work battery");
                        }
                        break;

                    // All four learn actions share LearnRoutine, which reads CurrentAction to pick
                    // the skill.
                    case Action.LearnFood:
                    case Action.LearnWood:
                    case Action.LearnElectro:
                    case Action.LearnBattery:
                        if (TargetNode.GetMyQueueIndex(this) == 0) {
                            doingAction = true;
                            if (TargetNode.nodeType == Node.Type.LearnTerminal) {
                                animationController.PlayLearn();
                                StartCoroutine("LearnRoutine");
                            } else {
                                Debug.Log("unknown node for learn ");
                            }
                        }
                        break;
                }
            } else {
                animationController.Walk(guiOpen);
            }
        }
    }

    /// <summary>
    /// Chooses the dead or standing box, then the offset that matches the current facing.
    /// </summary>
    void SetMouseTrigger() {
        if (isDead) {
            mouseCollider.size = collideDeadSize;
            if (animationController.FaceLeft) {
                mouseCollider.offset = colliderDeadLeftOffset;
            } else {
                mouseCollider.offset = collideDeadRightOffset;
            }
        } else {
            mouseCollider.size = colliderSize;
            if (animationController.FaceLeft) {
                mouseCollider.offset = collideLeftOffset;
            } else {
                mouseCollider.offset = collideRightOffset;
            }
        }
    }

    /// <summary>
    /// Each step with food in the shared container adds 0.075 to EatLevel and removes one unit;
    /// with an empty container the character idles and retries after the same wait. Starting at
    /// 0.5, six steps reach 0.95 and the seventh clamps to 1, using 7 units. The wait is
    /// EatOneUnitTime × GameSpeed / FastForwardSpeed, so fast-forward shortens it while GameSpeed
    /// lengthens it. Afterwards the previous job is resumed.
    /// </summary>
    IEnumerator EatRoutine() {
        MeshRend.sortingOrder = GamePlayerSettings.WorkingLayer;

        while (EatLevel < 1) {
            // A paused frame waits three frames and then checks again without changing anything.
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                animationController.FaceLeft = false;
                if (GameManager.FoodContainer.ResourcesCount > 0 && !pause) {
                    EatLevel += 0.075f;
                    GameManager.FoodContainer.ResourcesCount -= 1;
                    animationController.PlayEat();
                } else {
                    animationController.PlayIdle();
                }

                yield return new WaitForSeconds(GamePlayerSettings.EatOneUnitTime * GameManager.GameSpeed / GameManager.FastForwardSpeed);
            }
        }
        MeshRend.sortingOrder = GamePlayerSettings.WalkingLayer;
        SetAction(LastAction);
    }

    /// <summary>
    /// Lerps RestLevel from its starting value to 1 while a timer grows by HealSpeed × deltaTime ×
    /// both speed factors until it passes LerpDuration. Progress happens only while healing, with
    /// the capsule unbroken and power on; otherwise the loop waits frame by frame. The loop ends
    /// only when RestLevel reaches 1, which is after SetAction has stopped it or after the lerp
    /// fraction reaches 1. The capsule is raised with LastAction at the start and lowered at the
    /// end.
    /// </summary>
    IEnumerator RestRoutine() {
        float time = TimeSettings.LerpDuration;
        float timer = 0;
        float start = RestLevel;
        float end = 1;
        Debug.Log(" RestRoutine current action " + CurrentAction + ", last action " + LastAction + ", is healing " + isHealing);
        MeshRend.sortingOrder = GamePlayerSettings.CapsuleLayer;
        TargetNode.capsule.CapsuleUp(LastAction, this, isHealing);

        while (RestLevel < 1) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                if (isHealing && !TargetNode.capsule.IsBroken && !noEnergy && !pause) {
                    RestLevel = Mathf.Lerp(start, end, timer / time);

                    timer += GamePlayerSettings.HealSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                    yield return deleyFrame;
                } else {
                    yield return deleyFrame;
                }
            }
        }

        // A character whose previous action was Wait leaves through CapsuleExit rather than
        // resuming Wait.
        if (LastAction == Action.Wait) {
            TargetNode.capsule.CapsuleDown(Action.CapsuleExit, this);
        } else {
            TargetNode.capsule.CapsuleDown(LastAction, this);
        }
    }

    /// <summary>
    /// Fills foodCount from its current value up to CurrentFoodCapacity over LerpDuration, paced by
    /// WorkFoodSpeed. The timer only advances while the lab terminal is unbroken and there is
    /// power. No node resource is taken here; delivery adds to the food container instead. Plants
    /// are shown once, on the first productive frame.
    /// </summary>
    IEnumerator GetFoodRoutine() {
        float time = TimeSettings.LerpDuration;
        float timer = 0;
        float start = foodCount;
        float end = CurrentFoodCapacity;
        bool growPlants = false;
        MeshRend.sortingOrder = GamePlayerSettings.WorkingLayer;

        while (timer <= time) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                if (!GameManager.LabTerminal.IsBroken && !noEnergy && !pause) {

                    if (!growPlants) {
                        Plants.Instance.ShowPlants();
                        growPlants = true;
                    }
                    foodCount = Mathf.Lerp(start, end, timer / time);

                    timer += GamePlayerSettings.WorkFoodSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                    yield return deleyFrame;
                    animationController.PlayWorkTerminal(false);
                } else {
                    yield return deleyFrame;
                    animationController.PlayIdle();
                }
            }
        }
        // Snaps to the exact capacity after the lerp, whose last step may stop short, before
        // switching to delivery.
        foodCount = end;
        SetAction(Action.DumpFood);
        MeshRend.sortingOrder = GamePlayerSettings.WalkingLayer;
    }

    /// <summary>
    /// Lerps foodCount down to 0 and adds one unit to the food container each frame its integer
    /// part drops. Starting at 4, units are added as it falls below 4, 3, 2 and 1, for 4 in all.
    /// Starting at 3.6 gives 3, and the 0.6 is dropped when the count is set to 0. The next action
    /// goes back to gathering food.
    /// </summary>
    IEnumerator DumpFoodRoutine() {
        float time = TimeSettings.LerpDuration;
        float timer = 0;
        float start = foodCount;
        float end = 0;
        MeshRend.sortingOrder = GamePlayerSettings.WorkingLayer;

        while (timer <= time) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                float temp = foodCount;
                foodCount = Mathf.Lerp(start, end, timer / time);

                timer += GamePlayerSettings.DumpResourcesSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;

                if ((int)temp != (int)foodCount) {
                    GameManager.FoodContainer.ResourcesCount += 1;
                }

                animationController.PlayWorkTerminal(true);
            }
        }
        foodCount = end;
        SetAction(Action.WorkFood);
        MeshRend.sortingOrder = GamePlayerSettings.WalkingLayer;
    }

    /// <summary>
    /// Three phases, all paced by WorkWoodSpeed: a lead-in lasting LerpDuration / 2.7, the chopping
    /// lerp, and a wind-down lasting LerpDuration / 4.9. The total real time is logged at the end.
    /// The character then switches to delivering the wood.
    /// </summary>
    IEnumerator GetWoodRoutine() {
        float startTime = Time.realtimeSinceStartup;
        float time = TimeSettings.LerpDuration;
        float timer = 0;
        float start = woodCount;

        float startTimberTime = time / 2.7f;
        float startTimberTimer = 0;

        float endTimberTime = time / 4.9f;
        float endTimberTimer = 0;

        float end = CurrentWoodCapacity;
        //starting work animation
        while (startTimberTimer <= startTimberTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                startTimberTimer += GamePlayerSettings.WorkWoodSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }
        //work animation
        while (timer <= time) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                // Each frame whose step moves woodCount into a new whole number takes one unit
                // from the tree. Going from 0 to 4, units are taken at 1, 2 and 3 inside the loop,
                // and the step to 4 is taken after it.
                float temp = woodCount;
                woodCount = Mathf.Lerp(start, end, timer / time);

                timer += GamePlayerSettings.WorkWoodSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;

                if ((int)temp != (int)woodCount) {
                    TargetNode.tree.ResourcesCount -= 1;
                }
            }
        }
        // The last lerp step stops just short of the load, so its last whole unit is taken here.
        if ((int)woodCount != (int)end) {
            TargetNode.tree.ResourcesCount -= 1;
        }
        woodCount = end;

        //ending work animation
        while (endTimberTimer <= endTimberTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                endTimberTimer += GamePlayerSettings.WorkWoodSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }
        Debug.Log("collect time " + (Time.realtimeSinceStartup - startTime));
        SetAction(Action.DumpWood);
    }

    /// <summary>
    /// Plays the delivery sound, then runs a lead-in lasting LerpDuration / 1.9, the unloading
    /// lerp, and a wind-down lasting LerpDuration / 1.4, all paced by DumpResourcesSpeed. The
    /// character then goes back to chopping.
    /// </summary>
    IEnumerator DumpWoodRoutine() {
        float startTime = Time.realtimeSinceStartup;
        float time = TimeSettings.LerpDuration;
        float timer = 0;

        float startBackpackTime = time / 1.9f;
        float startBackpackTimer = 0;

        float endBackpackTime = time / 1.4f;
        float endBackpackTimer = 0;

        float start = woodCount;
        float end = 0;
        AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_woodDelivery, transform.position);
        MeshRend.sortingOrder = GamePlayerSettings.WorkingLayer;

        //starting animation
        while (startBackpackTimer <= startBackpackTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                startBackpackTimer += GamePlayerSettings.DumpResourcesSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }

        while (timer <= time) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                float temp = woodCount;
                woodCount = Mathf.Lerp(start, end, timer / time);

                timer += GamePlayerSettings.DumpResourcesSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;

                // Because the count falls, the step below each whole number happens before the
                // lerp finishes. All whole units therefore reach the wood container inside the
                // loop, and no catch-up step is needed afterwards.
                if ((int)temp != (int)woodCount) {
                    GameManager.WoodContainer.ResourcesCount += 1;
                }
            }
        }
        woodCount = end;

        //ending animation
        while (endBackpackTimer <= endBackpackTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                endBackpackTimer += GamePlayerSettings.DumpResourcesSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }
        Debug.Log("collect time " + (Time.realtimeSinceStartup - startTime));
        SetAction(Action.WorkWood);
        MeshRend.sortingOrder = GamePlayerSettings.WalkingLayer;
    }

    /// <summary>
    /// Same three-phase shape as the wood routines, paced by WorkElectroSpeed. It plays the pickup
    /// sound, takes one unit from the wastes node per whole-number step of electroCount, and then
    /// switches to delivery. A pause in the main loop waits a single frame.
    /// </summary>
    IEnumerator GetElectroRoutine() {
        float time = TimeSettings.LerpDuration;
        float timer = 0;

        float startBackpackTime = time / 1.9f;
        float startBackpackTimer = 0;

        float endBackpackTime = time / 1.4f;
        float endBackpackTimer = 0;

        float start = electroCount;
        float end = CurrentElectroCapacity;
        MeshRend.sortingOrder = GamePlayerSettings.WorkingLayer;
        AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_electroPickup, transform.position);

        //starting work animation
        while (startBackpackTimer <= startBackpackTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                startBackpackTimer += GamePlayerSettings.WorkElectroSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }

        while (timer <= time) {
            if (pause) {
                yield return deleyFrame;
            } else {
                float temp = electroCount;
                electroCount = Mathf.Lerp(start, end, timer / time);

                timer += GamePlayerSettings.WorkElectroSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;

                if ((int)temp != (int)electroCount) {
                    TargetNode.wastes.ResourcesCount -= 1;
                }
            }
        }
        // The last lerp step stops just short of the load, so its last whole unit is taken here.
        if ((int)electroCount != (int)end) {
            TargetNode.wastes.ResourcesCount -= 1;
        }
        electroCount = end;

        //end work animation
        while (endBackpackTimer <= endBackpackTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                endBackpackTimer += GamePlayerSettings.WorkElectroSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }
        SetAction(Action.DumpElectro);
        MeshRend.sortingOrder = GamePlayerSettings.WalkingLayer;
    }

    /// <summary>
    /// Mirror of DumpWoodRoutine for electro: a lead-in, a lerp of electroCount down to 0 that adds
    /// one unit to the electro container per whole-number drop, and a wind-down. The character then
    /// goes back to gathering electro.
    /// </summary>
    IEnumerator DumpElectroRoutine() {
        float time = TimeSettings.LerpDuration;
        float timer = 0;

        float startBackpackTime = time / 1.9f;
        float startBackpackTimer = 0;

        float endBackpackTime = time / 1.4f;
        float endBackpackTimer = 0;

        float start = electroCount;
        float end = 0;
        AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_electroDelivery, transform.position);
        MeshRend.sortingOrder = GamePlayerSettings.WorkingLayer;

        //starting work animation
        while (startBackpackTimer <= startBackpackTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                startBackpackTimer += GamePlayerSettings.DumpResourcesSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }

        while (timer <= time) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                float temp = electroCount;
                electroCount = Mathf.Lerp(start, end, timer / time);

                timer += GamePlayerSettings.DumpResourcesSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;

                if ((int)temp != (int)electroCount) {
                    GameManager.ElectroContainer.ResourcesCount += 1;
                }
            }
        }
        electroCount = end;

        //end work animation
        while (endBackpackTimer <= endBackpackTime) {
            if (pause) {
                yield return deleyFrame;
            } else {
                endBackpackTimer += GamePlayerSettings.DumpResourcesSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
                yield return deleyFrame;
            }
        }
        SetAction(Action.WorkElectro);
        MeshRend.sortingOrder = GamePlayerSettings.WalkingLayer;
    }

    /// <summary>
    /// Runs until CurrentWork leaves WorkBattery or SetAction stops it. Every WorkBatterySpeed ×
    /// GameSpeed / FastForwardSpeed seconds a working powerplant gains BatterySkill units, so skill
    /// 0.6 adds 0.6 per tick. A broken plant that is not already being repaired gets a repair
    /// started instead. Pause is checked again after the wait, so a tick that ends in a pause adds
    /// nothing.
    /// </summary>
    IEnumerator GetBatteryRoutine() {
        while (CurrentWork == Action.WorkBattery) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                yield return new WaitForSeconds(GamePlayerSettings.WorkBatterySpeed * GameManager.GameSpeed / GameManager.FastForwardSpeed);

                if (!pause && !GameManager.Powerplant.IsBroken) {
                    GameManager.BatteryContainer.ResourcesCount += (1 * BatterySkill);
                } else if (!pause && GameManager.Powerplant.IsBroken && !GameManager.Powerplant.isRepairing) {
                    GameManager.Powerplant.RepairByEngeener();
                }
            }
        }
    }

    /// <summary>
    /// Every LearnTime × GameSpeed / FastForwardSpeed seconds the skill chosen by CurrentAction
    /// rises by 0.01 until it reaches 1. From 0 that takes up to 100 steps, as the logged estimate
    /// assumes; from 0.8 it takes about 20, with the clamp absorbing float rounding. Afterwards the
    /// character returns to the matching job, and the achievement unlocks once all four skills are
    /// at 1.
    /// </summary>
    IEnumerator LearnRoutine() {
        float start = Time.timeSinceLevelLoad;
        bool learned = false;
        float skillStep = 0.01f;
        Debug.Log("estimated learn time " + ((1f / skillStep) * (GamePlayerSettings.LearnTime * GameManager.GameSpeed / GameManager.FastForwardSpeed)));
        MeshRend.sortingOrder = GamePlayerSettings.WorkingLayer;

        while (!learned) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                yield return new WaitForSeconds(GamePlayerSettings.LearnTime * GameManager.GameSpeed / GameManager.FastForwardSpeed);
                if (!pause) {
                    switch (CurrentAction) {
                        case Action.LearnWood:
                            WoodSkill += skillStep;
                            if (WoodSkill >= 1f) {
                                learned = true;
                            }
                            break;
                        case Action.LearnFood:
                            FoodSkill += skillStep;
                            if (FoodSkill >= 1f) {
                                learned = true;
                            }
                            break;
                        case Action.LearnElectro:
                            ElectroSkill += skillStep;
                            if (ElectroSkill >= 1f) {
                                learned = true;
                            }
                            break;
                        case Action.LearnBattery:
                            BatterySkill += skillStep;
                            if (BatterySkill >= 1f) {
                                learned = true;
                            }
                            break;
                    }
                }
            }
        }
        float end = Time.timeSinceLevelLoad;
        Debug.Log("learn time " + (end - start) + " sek");
        MeshRend.sortingOrder = GamePlayerSettings.WalkingLayer;

        if (BatterySkill >= 1f && ElectroSkill >= 1f && FoodSkill >= 1f && WoodSkill >= 1f) {
            GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.scholar);
        }

        // Wood, food and electro go through the Choose methods, which pick gathering or delivery
        // from the current load. Battery always resumes WorkBattery.
        switch (CurrentAction) {
            case Action.LearnWood:
                ChooseWood();
                break;

            case Action.LearnFood:
                ChooseFood();
                break;

            case Action.LearnElectro:
                ChooseElectro();
                break;

            case Action.LearnBattery:
                SetAction(Action.WorkBattery);
                break;
        }
    }

    /// <summary>
    /// The single way actions change. A repeat Rest request while healing is ignored. A repeat
    /// WorkBattery is ignored, so its running routine is not restarted. While healing in a capsule
    /// that holds this character, the request is passed to CapsuleDown. Otherwise it clears
    /// doingAction, stops every coroutine on this component (including the routine that made the
    /// call and any colour fade), and assigns the new action, which joins its node.
    /// </summary>
    public void SetAction(Action act) {
        if (CurrentAction == Action.Rest && CurrentAction == act && isHealing) {
            return;
        }

        if (CurrentAction == Action.WorkBattery && act == Action.WorkBattery) {
            return;
        }

        if (CurrentAction == Action.Rest && isHealing && TargetNode != null && TargetNode.capsule != null && TargetNode.capsule.player == this) {
            TargetNode.capsule.CapsuleDown(act, this);
        } else {
            doingAction = false;
            StopAllCoroutines();
            CurrentAction = act;
        }
    }

    /// <summary>
    /// Goes on gathering while the load is below capacity, otherwise delivers. For example, skill
    /// 0.5 with capacity 10 gives 5, so a load of 5 goes to delivery.
    /// </summary>
    public void ChooseWood() {
        if (woodCount < CurrentWoodCapacity) {
            SetAction(Action.WorkWood);
        } else {
            SetAction(Action.DumpWood);
        }
    }

    public void ChooseFood() {
        if (foodCount < CurrentFoodCapacity) {
            SetAction(Action.WorkFood);
        } else {
            SetAction(Action.DumpFood);
        }
    }

    public void ChooseElectro() {
        if (electroCount < CurrentElectroCapacity) {
            SetAction(Action.WorkElectro);
        } else {
            SetAction(Action.DumpElectro);
        }
    }

    /// <summary>
    /// Records the burial under this character's name, then fades alpha to 0 with dispose set,
    /// which parks the body at deadManPos and hides it.
    /// </summary>
    public void BurryBody() {
        GameManager.FreeGrave.Burry(type.ToString());
        AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_deadBody, transform.position);
        StartCoroutine(ChangeColor(new Color(1, 1, 1, 0), true));
    }

    /// <summary>
    /// ressurect player
    /// </summary>
    public void Revive() {
        BackOriginalColor();
        GlitchController.ActivateGlitch();
        RestLevel = 1f;
        EatLevel = 1f;
        BodyTemp = 1f;
        isDead = false;
        // The need loops end at death, so they start again.
        GetComponent<EatLevelController>().StartCoroutine("DecreaseEatLevelRoutine");
        GetComponent<LifeLevelController>().StartCoroutine("DecreaseLifeLevelRoutine");
        GetComponent<TemperatureLevelController>().StartCoroutine("DecreaseTemperatureLevelRoutine");
        BatterySkill -= 0.2f;
        ElectroSkill -= 0.2f;
        FoodSkill -= 0.2f;
        WoodSkill -= 0.2f;
        SetAction(Action.Wait);
        SaveManager.Instance.SaveGame();
    }

    /// <summary>
    /// SetAction runs before the fade starts, because its StopAllCoroutines would otherwise cancel
    /// ChangeColor.
    /// </summary>
    public void EatBody() {
        SetAction(Action.Wait);
        AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_deadBody, transform.position);
        StartCoroutine(ChangeColor(new Color(1, 1, 1, 0), true));
        ApplicationEvents.OnBodyInFridge.Invoke();
    }

    /// <summary>
    /// Does nothing once GameManager.ModulesRepaired is true. SetAction(Wait) comes before the
    /// colour fade so the fade is not stopped by it. The fade, with no dispose, runs only when the
    /// TemperatureLevelController's myHeatZone list is empty.
    /// </summary>
    public void Die() {
        if (!GameManager.ModulesRepaired) {
            SharingManager.lastCharacterName = type.ToString();
            SetAction(Action.Wait);
            AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_death, transform.position);
            isDead = true;
            animationController.PlayDie();
            if (GetComponent<TemperatureLevelController>().myHeatZone.Count == 0) {
                StartCoroutine(ChangeColor(new Color(0, 0.7529412f, 1f, 1f), false));
            }
        }
    }
    /// <summary>
    /// Unlike Die, it has no ModulesRepaired check, unlocks an achievement, plays PlayDeath instead
    /// of PlayDie, and starts no colour change.
    /// </summary>
    public void Kill() {
        SetAction(Action.Wait);
        SharingManager.lastCharacterName = type.ToString();
        GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.thereWillBeBlood);
        AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_death, transform.position);
        isDead = true;
        animationController.PlayDeath();

    }

    /// <summary>
    /// Lerps the shared material's colour from its current value to newColor, with the timer paced
    /// by DeathSpeed. With dispose set, the body is then moved to deadManPos and deactivated.
    /// Deactivation runs OnDisable, which resets the material colour to white.
    /// </summary>
    IEnumerator ChangeColor(Color newColor, bool dispose) {
        float time = TimeSettings.LerpDuration;
        float timer = 0;
        Color startColor = Rend.sharedMaterial.GetColor("_Color");

        while (timer <= time) {
            if (pause) {
                yield return deleyFrame;
                yield return deleyFrame;
                yield return deleyFrame;
            } else {
                Color playerColor = Color.Lerp(startColor, newColor, timer / time);
                timer += GamePlayerSettings.DeathSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;

                Rend.sharedMaterial.SetColor("_Color", playerColor);
                yield return deleyFrame;
            }
        }
        if (dispose) {
            playerPosition = deadManPos;
            transform.position = playerPosition;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the colour written by ChangeColor. It is called on start, disable, destroy and
    /// revive.
    /// </summary>
    void BackOriginalColor() {
        Rend.sharedMaterial.SetColor("_Color", Color.white);
    }

    /// <summary>
    /// Any deactivation, including hiding a disposed body, puts the material colour back to white.
    /// </summary>
    void OnDisable() {
        BackOriginalColor();
    }
}
