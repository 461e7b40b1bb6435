/*
 * Breaks damageable objects at random, sets off earthquakes and breaks the powerplant on a timer
 * set by difficulty. Start sets the cooldowns for the saved difficulty and starts
 * StartBreakRoutine. That loop polls every 4 seconds divided by the fast-forward speed. On each
 * hour change from day 1 on, it tries StartEartquake and falls back to BreakRandom.
 * EarthquakeRoutine waits out the quake sound, then calls BreakRandom with a doubled chance. The
 * damageable list is collected once and cached, and the working and broken sets are derived from
 * it. While the OnGamePause flag is set, the loop only idles in 1 s steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BreakManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton; Instance falls back to FindObjectOfType whenever this is null.
    /// </summary>
    private static BreakManager s_Instance;

    /// <summary>
    /// Broken set kept by AddBrokenIDamagable and RemoveBrokenIDamagable; BreakRandom breaks
    /// nothing once it holds 5 entries.
    /// </summary>
    private IList<IDamageable> m_BrokenObjects;

    private IList<IDamageable> m_Damagable;

    private IDamageable m_IPowerplant;

    /// <summary>
    /// One WaitForSeconds reused for every paused idle step.
    /// </summary>
    private WaitForSeconds deley1s = new WaitForSeconds(1);

    private bool pause;

    /// <summary>
    /// Hour of the last roll; the loop rolls again only when GameManager.HourOfDay differs from it.
    /// </summary>
    private int checkHour;

    private float powerplantFixTime;

    /// <summary>
    /// Extra time after the powerplant's FixTime before it breaks again, in GameManager.GameTime
    /// units.
    /// </summary>
    private float powerplantBreakCooldown;
    [SerializeField]
    private float minProbability;

    /// <summary>
    /// StartEartquake refuses while GameTime is below lastQuake + quakeCooldown.
    /// </summary>
    private float lastQuake;
    private float quakeCooldown;


    public static BreakManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<BreakManager>();
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Builds a fresh list of every cached damageable whose IsBroken is false, on every access.
    /// </summary>
    private static IList<IDamageable> WorkingnObjects
    {
        get
        {
            IList<IDamageable> IDlist = new List<IDamageable>();

            for (int i = 0; i < Damagable.Count; i++)
            {
                if (!Damagable[i].IsBroken)
                {
                    IDlist.Add(Damagable[i]);
                }
            }

            return IDlist;
        }
    }

    /// <summary>
    /// Stored on the singleton so the static callers share one list; created empty on first use.
    /// </summary>
    private static IList<IDamageable> BrokenObjects
    {
        get
        {
            if (Instance.m_BrokenObjects == null)
            {
                Instance.m_BrokenObjects = new List<IDamageable>();
            }

            return Instance.m_BrokenObjects;
        }
        set
        {
            Instance.m_BrokenObjects = value;
        }
    }

    /// <summary>
    /// Collected once through InterfaceHelper.FindObjects and then cached, so damageables that
    /// appear later are not included.
    /// </summary>
    private static IList<IDamageable> Damagable
    {
        get
        {
            if (Instance.m_Damagable == null)
            {
                Instance.m_Damagable = InterfaceHelper.FindObjects<IDamageable>(false);
            }

            return Instance.m_Damagable;
        }
    }

    /// <summary>
    /// Scans the damageables for one whose GameObject has a Powerplant component; with several, the
    /// last match wins, and with none it stays null and rescans on the next access.
    /// </summary>
    private IDamageable IPowerplant
    {
        get
        {
            if (m_IPowerplant == null)
            {
                for (int i = 0; i < Damagable.Count; i++)
                {
                    if (((Damagable[i] as MonoBehaviour).gameObject.GetComponent<Powerplant>()))
                    {
                        m_IPowerplant = Damagable[i];
                    }
                }
            }
            return m_IPowerplant;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        ApplicationEvents.OnGamePause += HandlePause;
    }

    /// <summary>
    /// Hard gives a whole number of 23 to 25 (Range's int maximum is exclusive), times 60: 1380,
    /// 1440 or 1500. Medium gives 1560 to 4260, and Easy 2640 to 4260.
    /// </summary>
    private void Start()
    {
        if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Hard)
        {
            powerplantBreakCooldown = UnityEngine.Random.Range(23, 26)*60f;
            quakeCooldown = 60;
        }
        else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Medium)
        {
            powerplantBreakCooldown = UnityEngine.Random.Range(26, 72)*60f;
            quakeCooldown = 120;
        }
        else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Easy)
        {
            powerplantBreakCooldown = UnityEngine.Random.Range(44, 72)*60f;
            quakeCooldown = 180;
        }

        // Starting from the saved game time means no quake can come within one quakeCooldown of
        // loading.
        lastQuake = SaveManager.Instance.SaveData.gameData.gameTime;

        StartCoroutine("StartBreakRoutine");
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnGamePause -= HandlePause;
        StopAllCoroutines();
    }

    private IEnumerator StartBreakRoutine()
    {
        // Taking the hour only after this short wait means the first roll waits for the next hour
        // change.
        yield return new WaitForSeconds(0.2f);
        checkHour = GameManager.HourOfDay;

        while (true)
        {
            if (pause == true)
            {
                yield return deley1s;
            }
            else
            {
                yield return new WaitForSeconds(4f / GameManager.FastForwardSpeed); // every 4 seconds check if it is time to break something

                // A roll happens at most once per hour change, because BreakRandom and a quake's
                // start reset checkHour.
                if (GameManager.HourOfDay != checkHour)
                {
                    // Nothing breaks and no quake starts on day 0.
                    if (GameManager.Day > 0)
                    {
                        // A started quake takes this hour's roll; BreakRandom runs only when no
                        // quake began, including when the quake cooldown blocked it.
                        if (!StartEartquake())
                        {
                            BreakRandom(false);
                        }
                    }
                }
                // The powerplant is checked on every tick, not only on hour changes, and ignores
                // the five-object cap. Example: Hard, FixTime 1000, cooldown 1440: it breaks on
                // the first tick after GameTime 2440, and a new cooldown is drawn.
                if (IPowerplant.IsBroken == false)
                {
                    if (GameManager.GameTime > IPowerplant.FixTime + powerplantBreakCooldown)
                    {
                        if (GameManager.Day > 0)
                        {
                            IPowerplant.IsBroken = true;

                            if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Hard)
                            {
                                powerplantBreakCooldown = UnityEngine.Random.Range(23, 26)*60f;
                            }
                            else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Medium)
                            {
                                powerplantBreakCooldown = UnityEngine.Random.Range(26, 72)*60f;
                            }
                            else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Easy)
                            {
                                powerplantBreakCooldown = UnityEngine.Random.Range(44, 72)*60f;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs a day hour, Day of at least 2, no quake already running and the cooldown passed. The
    /// chance is 1 in dayChance, where dayChance = 20 - Day/3 clamped to [3, 20]. Example: Day 3
    /// gives 19, about 5%; Day 51 or later gives 3, about 33%.
    /// </summary>
    [ContextMenu("quake")]
    private bool StartEartquake()
    {
        if (GameManager.WeatherStation.IsDayHour() && GameManager.Day >= 2 && GameCamera.Instance.IsQuake == false)
        {
            if (GameManager.GameTime < lastQuake + quakeCooldown)
            {
                Debug.Log("last quake " + lastQuake + ",  time " + GameManager.GameTime);
                return false;
            }
            float dayChance = 20f - GameManager.Day/3f;
            dayChance = Mathf.Clamp(dayChance, 3, 20);

            float rand = UnityEngine.Random.Range(0f, dayChance);

            if (rand <= 1f)
            {
                StartCoroutine("EarthquakeRoutine");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// GameCamera.IsQuake stays true for the whole sound, so StartEartquake cannot start a second
    /// quake meanwhile.
    /// </summary>
    private IEnumerator EarthquakeRoutine()
    {
        lastQuake = GameManager.GameTime;
        // The hour's roll is this quake's, so the hourly check makes no second one meanwhile.
        checkHour = GameManager.HourOfDay;

        AudioSource source = AudioManager.Instance.game_earthquake;

        AudioManager.Instance.PlayOnce(source);
        GameCamera.Instance.IsQuake = true;

        // Sums frame deltaTime until the clip's length has passed, so the break lands as the sound
        // ends.
        for (float timer = 0; timer < source.clip.length; timer += Time.deltaTime)
        {
            yield return new WaitForEndOfFrame();
        }

        BreakRandom(true);
        GameCamera.Instance.IsQuake = false;
    }

    /// <summary>
    /// Duplicates are ignored, but the tutorial step is set on every call.
    /// </summary>
    public static void AddBrokenIDamagable(IDamageable dmg)
    {
        if (!BrokenObjects.Contains(dmg))
        {
            BrokenObjects.Add(dmg);

            if (WorkingnObjects.Contains(dmg))
            {
                WorkingnObjects.Remove(dmg);
            }
        }
        TutorialManager.Instance.SetTutorialStep(TutorialManager.Step.ObjectBroken);
    }

    public static void RemoveBrokenIDamagable(IDamageable dmg)
    {
        if (BrokenObjects.Contains(dmg))
        {
            BrokenObjects.Remove(dmg);

            if (!WorkingnObjects.Contains(dmg))
            {
                WorkingnObjects.Add(dmg);
            }
        }
    }

    /// <summary>
    /// Editor context-menu helper that logs the sizes of each list.
    /// </summary>
    [ContextMenu("broken count")]
    public void Count()
    {
        Debug.Log("damagable count: " + Damagable.Count);
        Debug.Log("working count: " + WorkingnObjects.Count);
        Debug.Log("broken count: " + BrokenObjects.Count);

        Debug.Log("items for break count: " + GetItemsForBreak().Count);
    }

    /// <summary>
    /// Also resets checkHour, so a direct call uses up the current hour's roll.
    /// </summary>
    public void BreakRandom(bool quake)
    {
        checkHour = GameManager.HourOfDay;

        if (BrokenObjects.Count < 5)
        {
            IList<IDamageable> ItemsList = GetItemsForBreak();

            if (ItemsList.Count > 0)
            {
                float dayChance;
                if (SaveManager.Instance.SaveData.gameData.survivalMode == false)
                {
                    // Normal mode: 26 - Day/3 clamped to [15, 25]. Day 0 gives 25, a 4% chance;
                    // Day 33 gives 15, about 6.7%.
                    dayChance = 26f - GameManager.Day / 3f;
                    dayChance = Mathf.Clamp(dayChance, 15, 25);
                }
                else
                {
                    // Survival drops one point per day down to 12: Day 14 gives 12, so 1/12
                    // normally and 2/12 in a quake.
                    dayChance = 26 - GameManager.Day;
                    dayChance = Mathf.Clamp(dayChance, 12, 25);
                }

                float quakeFactor = 1f;

                if (quake)
                {
                    quakeFactor += 1f;
                }

                float rand = UnityEngine.Random.Range(0f, dayChance);

                // The roll is uniform over [0, dayChance), and quakeFactor 2 doubles the hit
                // window.
                if (rand <= 1f*quakeFactor)
                {
                    // Int Random.Range excludes its maximum, so the index is 0 to Count-1.
                    int obj = UnityEngine.Random.Range(0, ItemsList.Count);
                    ItemsList[obj].IsBroken = true;
                    AudioManager.Instance.PlayOnce(AudioManager.Instance.game_damage);
                    Debug.Log("obj broken " + (ItemsList[obj] as MonoBehaviour).gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// Candidates are working objects past FixTime + TimeSettings.BreakCooldownMinutes, minus the
    /// powerplant, which has its own timer. Each WorkingnObjects access here rebuilds that list.
    /// </summary>
    private IList<IDamageable> GetItemsForBreak()
    {
        IList<IDamageable> ItemsList = new List<IDamageable>();

        for (int i = 0; i < WorkingnObjects.Count; i++)
        {
            if (GameManager.GameTime > WorkingnObjects[i].FixTime + TimeSettings.BreakCooldownMinutes)
            {
                if (WorkingnObjects[i] != IPowerplant)
                {
                    ItemsList.Add(WorkingnObjects[i]);
                }
            }
        }

        return ItemsList;
    }

    private void HandlePause(bool pause)
    {
        this.pause = pause;
    }
}
