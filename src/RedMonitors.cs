/*
 * Drives a set of monitor objects. They stay off until the game time of the MonolithRise4 story
 * event and stay on from then, switching when that event fires. In survival mode all of them are
 * turned on at start and BlinkMonitors is ignored. Blinking flickers them at random short
 * intervals while game time is before that event, then restores their proper state.
 */
using System.Collections;
using UnityEngine;

public class RedMonitors : MonoBehaviour {

	
	private static RedMonitors s_Instance;
	
	[SerializeField]
	private GameObject[] monitor;


	bool blink;

	/// <summary>
	/// A value of -1 means the time has not been looked up. The getter keeps the time of the last
	/// matching event in the list; if none matches, the value stays -1 and the search repeats on
	/// every read.
	/// </summary>
	public float m_RedMonitorTime = -1;
	float RedMonitorTime{
		get{
			if(m_RedMonitorTime == -1)
			{
				for(int i = 0;i<StorySettings.StoryEventList.Count;i++)
				{
					if(StorySettings.StoryEventList[i].EventType == StoryEvent.Type.MonolithRise4)
					{
						m_RedMonitorTime = StorySettings.StoryEventList[i].Time;
					}
				}
			}
			return m_RedMonitorTime;
		}
	}

	public static RedMonitors Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType<RedMonitors>();
			}

			return s_Instance;
		}
	}

	void Awake()
	{
		ApplicationEvents.OnStoryEvent += HandleStoryEvent;
	}

	void OnDestroy()
	{
		ApplicationEvents.OnStoryEvent -= HandleStoryEvent;
	}

	void HandleStoryEvent(StoryEvent.Type type)
	{
		if (type == StoryEvent.Type.MonolithRise4)
		{
			SetMonitorLight();
		}
	}

	void Start()
	{
		if (!SaveManager.Instance.SaveData.gameData.survivalMode)
		{
			SetMonitorLight();
		}
		else
		{
			for (int i = 0; i < monitor.Length; i++)
			{
				monitor[i].SetActive(true);
			}
		}
	}

	[ContextMenu("blink")]
	public void Blink ()
	{
		blink = !blink;
		if (blink == true)
		{
			StartCoroutine("BlinkMonitorsRoutine");
		}
	}

	public void BlinkMonitors (bool blink)
	{
		if (!SaveManager.Instance.SaveData.gameData.survivalMode)
		{
			this.blink = blink;
			if (blink == true)
			{
				StopCoroutine("BlinkMonitorsRoutine");
				StartCoroutine("BlinkMonitorsRoutine");
			}
		}
	}

	IEnumerator BlinkMonitorsRoutine()
	{
		while(blink)
		{
			yield return new WaitForSeconds(Random.Range(0.05f,0.2f));
			if(GameManager.GameTime<RedMonitorTime)
			{
				for(int i=0;i<monitor.Length;i++)
				{
					monitor[i].SetActive(!monitor[i].activeSelf);
				}
			}
		}
		
		// After blinking ends, waits two frames, then sets each monitor to its proper state so
		// that no flicker is left half toggled.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		SetMonitorLight();
	}

	private void SetMonitorLight()
	{
		if(GameManager.GameTime<RedMonitorTime)
		{
			for (int i = 0; i < monitor.Length; i++)
			{
				monitor[i].SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < monitor.Length; i++)
			{
				monitor[i].SetActive(true);
			}
		}
	}
}
