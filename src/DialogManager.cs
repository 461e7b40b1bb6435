/*
 * Shows story dialog in a mobile panel with a character avatar, typing each line out one character
 * at a time. Lines arrive from story events through HandleStoryEvent and from PlayNextStoryDialog,
 * which picks the living player with the lowest DialogIndex who may still speak at the current
 * game time. Both routes go through PrintDialog, which appends to two parallel queues, sentence
 * and queueAvatar. A single PrintDialogRoutine coroutine drains those queues from the front, and
 * printRoutineRunning stops PrintDialog from starting a second copy. Pause events freeze both
 * typing and hold time, and the event subscriptions made in Awake are removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
	/// <summary>
	/// Selects which sprite SetAvatar puts on the panel. Richard and RichardRadio are separate
	/// values with separate sprites. Miner is the value PlayNextStoryDialog starts from before it
	/// maps the character type.
	/// </summary>
	public enum AvatarType
	{
		Miner = 0,
		AI = 1,
		Anna = 2,
		Desmond = 3,
		Jacob = 4,
		John = 5,
		Juliett = 6,
		Kate = 7,
		Mark = 8,
		Richard = 9,
		RichardRadio = 10
	}

	[SerializeField]
	private GameObject mobileDialogPanel;

	[SerializeField]
	private Image mobileAvatar;

	[SerializeField]
	private TextMeshProUGUI mobileDialogMesh;

	/// <summary>
	/// Holds the typed prefix of the current line and is replaced with a new builder for every
	/// line, so no text carries over between lines.
	/// </summary>
	private StringBuilder sb;
	/// <summary>
	/// Parallel to queueAvatar: entry 0 of each list is the line on screen and its avatar.
	/// PrintDialog appends to both, and the routine or ForceCloseDialog removes from the front of
	/// both, which keeps them aligned.
	/// </summary>
	public List<string> sentence = new List<string>();

	public List<AvatarType> queueAvatar = new List<AvatarType>();
	/// <summary>
	/// True from the first step of PrintDialogRoutine until the queue empties or ForceCloseDialog
	/// runs; while it is set, PrintDialog only enqueues.
	/// </summary>
	private bool printRoutineRunning;

	/// <summary>
	/// Last value received from OnGamePause; PrintDialogRoutine polls it rather than being stopped.
	/// </summary>
	private bool pause;

	[SerializeField]
	private Sprite avatarMiner;

	[SerializeField]
	private Sprite avatarAI;

	[SerializeField]
	private Sprite avatarAnna;

	[SerializeField]
	private Sprite avatarDesmond;

	[SerializeField]
	private Sprite avatarJacob;

	[SerializeField]
	private Sprite avatarJohn;

	[SerializeField]
	private Sprite avatarJuliett;

	[SerializeField]
	private Sprite avatarKate;

	[SerializeField]
	private Sprite avatarMark;

	[SerializeField]
	private Sprite avatarRichard;

	[SerializeField]
	private Sprite avatarRichardRadio;

	private static DialogManager s_Instance;

	/// <summary>
	/// Looks the component up in the scene on first use and caches it. If none exists, this returns
	/// null and searches again on the next read.
	/// </summary>
	public static DialogManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType<DialogManager>();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Zero doubles as "not looked up yet" for KeyEventTime1; m_KeyEventTime2 works the same way
	/// for KeyEventTime2.
	/// </summary>
	private float m_KeyEventTime1;

	private float m_KeyEventTime2;

	public float KeyEventTime1
	{
		get
		{
			// Takes the Time of the MonolithRise3 event; the loop does not stop early, so if
			// several match, the last one wins. If none matches, or the match has Time 0, the
			// cache stays 0 and the list is scanned again on every read.
			if (m_KeyEventTime1 == 0f)
			{
				for (int i = 0; i < StorySettings.StoryEventList.Count; i++)
				{
					if (StorySettings.StoryEventList[i].EventType == StoryEvent.Type.MonolithRise3)
					{
						m_KeyEventTime1 = StorySettings.StoryEventList[i].Time;
					}
				}
			}
			return m_KeyEventTime1;
		}
	}

	public float KeyEventTime2
	{
		get
		{
			// Same lookup as KeyEventTime1, for the MonolithRise4 event.
			if (m_KeyEventTime2 == 0f)
			{
				for (int i = 0; i < StorySettings.StoryEventList.Count; i++)
				{
					if (StorySettings.StoryEventList[i].EventType == StoryEvent.Type.MonolithRise4)
					{
						m_KeyEventTime2 = StorySettings.StoryEventList[i].Time;
					}
				}
			}
			return m_KeyEventTime2;
		}
	}

	/// <summary>
	/// Builds a new list on every read from all Player objects in the scene, filters out those who
	/// may not speak now, and sorts the rest by DialogIndex ascending so the least advanced speaker
	/// comes first. Example before KeyEventTime1: Anna at 3 and Kate at 7 leaves only Anna, since 7
	/// &gt;= 5. The result is also stored in debugStoryPlayers.
	/// </summary>
	private List<Player> StoryPlayers
	{
		get
		{
			List<Player> list = FindObjectsOfType<Player>().ToList<Player>();
			// Walks backwards so removing entry i does not shift entries not yet checked.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				// Dead players are dropped. Before KeyEventTime1, players whose DialogIndex is 5
				// or more are dropped; between KeyEventTime1 and KeyEventTime2, players at 10 or
				// more are dropped. After KeyEventTime2 players who have said all their lines are
				// dropped.
				if (list[i].isDead || (GameManager.GameTime < KeyEventTime1 && list[i].DialogIndex >= 5) || (GameManager.GameTime >= KeyEventTime1 && GameManager.GameTime < KeyEventTime2 && list[i].DialogIndex >= 10) || list[i].DialogIndex >= this.DialogsDict[list[i].type.ToString()].Count)
				{
					list.Remove(list[i]);
				}
			}
			if (list.Count > 1)
			{
				list.Sort(SortByDialogIndex);
			}
			this.debugStoryPlayers = list;
			return list;
		}
	}

	public List<Player> debugStoryPlayers;

	/// <summary>
	/// Ascending by DialogIndex. List.Sort is not stable, so players with equal indices can come
	/// out in either order.
	/// </summary>
	private static int SortByDialogIndex(Player p1, Player p2)
	{
		return p1.DialogIndex.CompareTo(p2.DialogIndex);
	}

	/// <summary>
	/// Stays null until DialogsDict is first read, which fills it.
	/// </summary>
	public Dictionary<string, List<string>> m_DialogsDict;

	public Dictionary<string, List<string>> DialogsDict
	{
		get
		{
			// Built once on first read: eight characters with 15 lines each, keyed by the
			// CharacterTypes name. The text stored is what the localization getters returned at
			// that moment, and it is not read again afterwards.
			if (m_DialogsDict == null)
			{
				m_DialogsDict = new Dictionary<string, List<string>>();
				List<string> annaLines = new List<string>();
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_1);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_2);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_3);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_4);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_5);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_6);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_7);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_8);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_9);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_10);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_11);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_12);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_13);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_14);
				annaLines.Add(I2.Loc.ScriptLocalization.Story_Anna.dialog_15);
				// Keys are enum names as strings, so every lookup must use type.ToString(). A type
				// with no entry here throws KeyNotFoundException in StoryPlayers and
				// PlayNextStoryDialog.
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.Anna.ToString(), annaLines);
				List<string> desmondLines = new List<string>();
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_1);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_2);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_3);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_4);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_5);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_6);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_7);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_8);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_9);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_10);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_11);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_12);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_13);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_14);
				desmondLines.Add(I2.Loc.ScriptLocalization.Story_Desmond.dialog_15);
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.Desmond.ToString(), desmondLines);
				List<string> jacobLines = new List<string>();
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_1);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_2);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_3);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_4);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_5);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_6);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_7);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_8);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_9);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_10);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_11);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_12);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_13);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_14);
				jacobLines.Add(I2.Loc.ScriptLocalization.Story_Jacob.dialog_15);
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.Jacob.ToString(), jacobLines);
				List<string> johnLines = new List<string>();
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_1);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_2);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_3);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_4);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_5);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_6);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_7);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_8);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_9);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_10);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_11);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_12);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_13);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_14);
				johnLines.Add(I2.Loc.ScriptLocalization.Story_John.dialog_15);
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.John.ToString(), johnLines);
				List<string> juliettLines = new List<string>();
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_1);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_2);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_3);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_4);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_5);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_6);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_7);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_8);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_9);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_10);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_11);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_12);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_13);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_14);
				juliettLines.Add(I2.Loc.ScriptLocalization.Story_Juliett.dialog_15);
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.Juliett.ToString(), juliettLines);
				List<string> kateLines = new List<string>();
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_1);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_2);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_3);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_4);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_5);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_6);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_7);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_8);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_9);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_10);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_11);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_12);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_13);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_14);
				kateLines.Add(I2.Loc.ScriptLocalization.Story_Kate.dialog_15);
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.Kate.ToString(), kateLines);
				List<string> markLines = new List<string>();
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_1);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_2);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_3);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_4);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_5);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_6);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_7);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_8);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_9);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_10);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_11);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_12);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_13);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_14);
				markLines.Add(I2.Loc.ScriptLocalization.Story_Mark.dialog_15);
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.Mark.ToString(), markLines);
				List<string> richardLines = new List<string>();
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_1);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_2);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_3);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_4);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_5);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_6);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_7);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_8);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_9);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_10);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_11);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_12);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_13);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_14);
				richardLines.Add(I2.Loc.ScriptLocalization.Story_Richard.dialog_15);
				this.m_DialogsDict.Add(PlayerData.CharacterTypes.Richard.ToString(), richardLines);
			}
			return this.m_DialogsDict;
		}
	}

	/// <summary>
	/// Subscribes here and unsubscribes in OnDestroy. The static events would otherwise keep
	/// calling into a destroyed component.
	/// </summary>
	private void Awake()
	{
		ApplicationEvents.OnStoryEvent += HandleStoryEvent;
		ApplicationEvents.OnGamePause += HandlePause;
	}

	private void Start()
	{
		// The panel starts hidden and is shown again by PrintDialog.
		this.mobileDialogPanel.SetActive(false);
	}

	private void OnDestroy()
	{
		ApplicationEvents.OnStoryEvent -= HandleStoryEvent;
		ApplicationEvents.OnGamePause -= HandlePause;
		base.StopAllCoroutines();
	}

	/// <summary>
	/// Stops the running coroutine by name, which works because PrintDialog starts it by the same
	/// name. Only the front line and its avatar are dropped; any other queued lines stay, and they
	/// print first when the next PrintDialog call starts the routine again.
	/// </summary>
	public void ForceCloseDialog()
	{
		base.StopCoroutine("PrintDialogRoutine");
		if (this.sentence.Count > 0)
		{
			this.sentence.RemoveAt(0);
		}
		if (this.queueAvatar.Count > 0)
		{
			this.queueAvatar.RemoveAt(0);
		}
		this.mobileDialogMesh.text = string.Empty;
		this.mobileDialogPanel.SetActive(false);
		this.printRoutineRunning = false;
	}

	/// <summary>
	/// Maps a story event to localized text and an avatar. MarkEnter, RichardEnter and AiTalk1 also
	/// unlock an achievement before printing. RichardTalk events use the RichardRadio avatar, and
	/// event types with no case are ignored.
	/// </summary>
	private void HandleStoryEvent(StoryEvent.Type storyEvent)
	{
		switch (storyEvent)
		{
		case StoryEvent.Type.MarkEnter:
			GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.engineerIsIn);
			PrintDialog(I2.Loc.ScriptLocalization.Events.markEnter, AvatarType.Mark);
			break;
		case StoryEvent.Type.RichardEnter:
			GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.unexpectedVisit);
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardEnter, AvatarType.Richard);
			break;
		case StoryEvent.Type.AiTalk1:
			GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.firstContact);
			PrintDialog(I2.Loc.ScriptLocalization.Events.ai_1, AvatarType.AI);
			break;
		case StoryEvent.Type.AiTalk2:
			PrintDialog(I2.Loc.ScriptLocalization.Events.ai_2, AvatarType.AI);
			break;
		case StoryEvent.Type.AiTalk3:
			PrintDialog(I2.Loc.ScriptLocalization.Events.ai_3, AvatarType.AI);
			break;
		case StoryEvent.Type.AiTalk4:
			PrintDialog(I2.Loc.ScriptLocalization.Events.ai_4, AvatarType.AI);
			break;
		case StoryEvent.Type.AiTalk5:
			PrintDialog(I2.Loc.ScriptLocalization.Events.ai_5, AvatarType.AI);
			break;
		case StoryEvent.Type.AiTalk6:
			PrintDialog(I2.Loc.ScriptLocalization.Events.ai_6, AvatarType.AI);
			break;
		case StoryEvent.Type.RichardTalk1:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_1, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk2:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_2, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk3:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_3, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk4:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_4, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk5:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_5, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk6:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_6, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk7:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_7, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk8:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_8, AvatarType.RichardRadio);
			break;
		case StoryEvent.Type.RichardTalk9:
			PrintDialog(I2.Loc.ScriptLocalization.Events.richardTalk_9, AvatarType.RichardRadio);
			break;
		}
	}

	/// <summary>
	/// Prints at most one character line per call, and only once GameManager.Day is above 0.
	/// </summary>
	[ContextMenu("Play Story Dialog")]
	public void PlayNextStoryDialog()
	{
		// One snapshot serves the whole call, so advancing a player past the filter does not shift
		// the others under the index.
		List<Player> storyPlayers = this.StoryPlayers;
		int count = storyPlayers.Count;
		if (GameManager.Day > 0 && count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				// A player whose current line is empty is moved past it silently, and the loop
				// goes on to the next player, not the same one. Example: Anna at 2 with an empty
				// line and Kate at 4 with text leaves Anna at 3, prints Kate's line and moves Kate
				// to 5.
				if (string.IsNullOrEmpty(this.DialogsDict[storyPlayers[i].type.ToString()].ElementAt(storyPlayers[i].DialogIndex)))
				{
					storyPlayers[i].DialogIndex++;
				}
				else
				{
					AvatarType avatarType = AvatarType.Miner;
					switch (storyPlayers[i].type)
					{
					case PlayerData.CharacterTypes.Anna:
						avatarType = AvatarType.Anna;
						break;
					case PlayerData.CharacterTypes.Desmond:
						avatarType = AvatarType.Desmond;
						break;
					case PlayerData.CharacterTypes.Jacob:
						avatarType = AvatarType.Jacob;
						break;
					case PlayerData.CharacterTypes.John:
						avatarType = AvatarType.John;
						break;
					case PlayerData.CharacterTypes.Juliett:
						avatarType = AvatarType.Juliett;
						break;
					case PlayerData.CharacterTypes.Kate:
						avatarType = AvatarType.Kate;
						break;
					case PlayerData.CharacterTypes.Mark:
						avatarType = AvatarType.Mark;
						break;
					case PlayerData.CharacterTypes.Richard:
						avatarType = AvatarType.Richard;
						break;
					}
					// Each character has 15 lines, indices 0 to 14; StoryPlayers drops a player
					// past them.
					this.PrintDialog(this.DialogsDict[storyPlayers[i].type.ToString()].ElementAt(storyPlayers[i].DialogIndex), avatarType);
					// The index advances when the line is queued, not when it finishes showing, so
					// a ForceCloseDialog still counts the line as spoken.
					storyPlayers[i].DialogIndex++;
					// Stops after one printed line, so the remaining players wait for later calls.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each AvatarType has its own serialized sprite. A value with no case leaves the previous
	/// sprite on screen.
	/// </summary>
	private void SetAvatar(AvatarType type)
	{
		switch (type)
		{
		case AvatarType.Miner:
			this.mobileAvatar.sprite = this.avatarMiner;
			break;
		case AvatarType.AI:
			this.mobileAvatar.sprite = this.avatarAI;
			break;
		case AvatarType.Anna:
			this.mobileAvatar.sprite = this.avatarAnna;
			break;
		case AvatarType.Desmond:
			this.mobileAvatar.sprite = this.avatarDesmond;
			break;
		case AvatarType.Jacob:
			this.mobileAvatar.sprite = this.avatarJacob;
			break;
		case AvatarType.John:
			this.mobileAvatar.sprite = this.avatarJohn;
			break;
		case AvatarType.Juliett:
			this.mobileAvatar.sprite = this.avatarJuliett;
			break;
		case AvatarType.Kate:
			this.mobileAvatar.sprite = this.avatarKate;
			break;
		case AvatarType.Mark:
			this.mobileAvatar.sprite = this.avatarMark;
			break;
		case AvatarType.Richard:
			this.mobileAvatar.sprite = this.avatarRichard;
			break;
		case AvatarType.RichardRadio:
			this.mobileAvatar.sprite = this.avatarRichardRadio;
			break;
		}
	}

	/// <summary>
	/// Shows the panel at once, even when the new line waits behind others. The key string is typed
	/// out as given and is not looked up anywhere.
	/// </summary>
	public void PrintDialog(string key, AvatarType avatarType)
	{
		this.mobileDialogPanel.SetActive(true);
		this.sentence.Add(key);
		this.queueAvatar.Add(avatarType);
		if (!printRoutineRunning)
		{
			base.StartCoroutine("PrintDialogRoutine");
		}
	}

	/// <summary>
	/// For each queued line: set the avatar, clear the text, wait one frame, type one character
	/// every 0.02 s, then hold for 0.03 s per character before removing it. Example: a 50-character
	/// line takes about 1 s to type and stays about 1.5 s longer, plus any pause time and frame
	/// rounding in WaitForSeconds.
	/// </summary>
	private IEnumerator PrintDialogRoutine()
	{
		this.printRoutineRunning = true;
		while (this.sentence.Count > 0)
		{
			if (this.queueAvatar.Count > 0)
			{
				this.SetAvatar(this.queueAvatar[0]);
			}
			this.sb = new StringBuilder();
			this.mobileDialogMesh.text = string.Empty;
			// The cleared text and the new avatar are on screen for a frame before typing starts.
			yield return new WaitForEndOfFrame();
			if (this.sentence != null && this.sentence.Count > 0)
			{
				// The line at index 0 is read again on each step, so lines added by PrintDialog
				// during typing go to the back and do not change the line being typed.
				for (int i = 0; i < this.sentence[0].Length; i++)
				{
					this.sb.Append(this.sentence[0][i]);
					this.mobileDialogMesh.text = this.sb.ToString();
					yield return new WaitForSeconds(0.02f);
					// Checked after each character, so a pause stops typing in the middle of a
					// line, with at most 0.2 s of delay before it resumes.
					while (pause)
					{
						yield return new WaitForSeconds(0.2f);
					}
				}
			}
			// The hold time grows with line length, giving longer lines more time on screen.
			for (int i = 0; i < this.sentence[0].Length; i++)
			{
				while (pause)
				{
					yield return new WaitForSeconds(0.2f);
				}
				yield return new WaitForSeconds(0.03f);
			}
			// Both lists drop their front entry together, so the next avatar still matches the
			// next line.
			this.sentence.RemoveAt(0);
			this.queueAvatar.RemoveAt(0);
		}
		// Reached only when the queue is empty. Clearing the flag lets the next PrintDialog call
		// start a new coroutine.
		this.mobileDialogMesh.text = string.Empty;
		this.mobileDialogPanel.SetActive(false);
		this.printRoutineRunning = false;
	}

	/// <summary>
	/// Only stores the flag, and PrintDialogRoutine polls it every 0.2 s. Pausing therefore never
	/// stops the coroutine.
	/// </summary>
	private void HandlePause(bool pause)
	{
		this.pause = pause;
	}
}
