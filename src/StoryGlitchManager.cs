/*
 * Schedules story glitches from a coroutine that wakes every five seconds. Before the modules are
 * repaired it plays one random glitch from a day-dependent pool whenever game time passes
 * glitchTime and the game is not paused. Once they are repaired it switches for good to cycling
 * through every glitch in random order. The pause flag follows the game-pause event subscribed in
 * Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoryGlitchManager : MonoBehaviour
{
    public StoryGlitch[] m_StoryGlitches;

    WaitForSeconds deley = new WaitForSeconds(5);

    bool pause;
    float glitchTime;
    float GlitchCooldownMinutes
    {
        // Before day 25 the gap added to game time after a successful glitch is 300; from day 25
        // on it is 60.
        get { return GameManager.Day < 25 ? 300f : 60f; }
    }

    StoryGlitch[] StoryGlitches
    {
        get
        {
            // When the inspector array is empty, all scene glitches are gathered and sorted by
            // index, so the index ranges in PlayGlitch follow that order.
            if (m_StoryGlitches == null || m_StoryGlitches.Length == 0)
            {
                m_StoryGlitches = FindObjectsOfType<StoryGlitch>();
                Array.Sort(m_StoryGlitches, (StoryGlitch x, StoryGlitch y) =>
                {
                    return x.index.CompareTo(y.index);
                });
            }
            return m_StoryGlitches;
        }
    }

    void Awake()
    {
        ApplicationEvents.OnGamePause += HandlePause;
    }

    void Start()
    {
        // The first glitch can fire no earlier than 30 past the game time at start.
        glitchTime = GameManager.GameTime + 30f;
        StartCoroutine(StoryGlitchRoutine());
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        ApplicationEvents.OnGamePause -= HandlePause;
    }

    IEnumerator StoryGlitchRoutine()
    {
        bool run = true;
        while (run)
        {
            yield return deley;

            if (!GameManager.ModulesRepaired)
            {
                if (GameManager.GameTime > glitchTime && !pause)
                    PlayGlitch();
            }
            else
            {
                run = false;
                StartCoroutine(PlayAllGlitchRoutine());

                if (!MonolithGame.Instance.coverVisible)
                    ApplicationEvents.OnStoryEvent(StoryEvent.Type.MonolithScannerLight);
            }
        }
    }

    IEnumerator PlayAllGlitchRoutine()
    {
        while (true)
        {
            var avaiableGlitch = StoryGlitches.ToList<StoryGlitch>();
            while (avaiableGlitch.Count > 0)
            {
                if (!pause)
                {
                    int i = UnityEngine.Random.Range(0, avaiableGlitch.Count);
                    avaiableGlitch[i].ForceGlitch();
                    // Removing the played glitch means each glitch fires once per pass, and the
                    // outer loop refills the list when it empties. While paused nothing is
                    // removed, so the pass resumes where it stopped.
                    avaiableGlitch.Remove(avaiableGlitch[i]);
                }
                yield return deley;
            }
        }
    }

    void PlayGlitch()
    {
        List<StoryGlitch> glitches = new List<StoryGlitch>();
        if (GameManager.Day >= 7 && GameManager.Day <= 16)
        {
            for (int i = 0; i < 5; i++)
                glitches.Add(StoryGlitches[i]);
        }

        // Days 14 to 16 also meet the first range, so entries 0 to 8 are all eligible then.
        // Indexes up to 8 are read directly, so at least nine glitches must exist from day 14.
        if (GameManager.Day >= 14)
        {
            for (int i = 5; i < 9; i++)
                glitches.Add(StoryGlitches[i]);
        }

        if (GameManager.Day >= 20)
        {
            for (int i = 9; i < StoryGlitches.Length; i++)
                glitches.Add(StoryGlitches[i]);
        }
        
        if (glitches.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, glitches.Count);
            // glitchTime moves only when the glitch reports it played, so a refused glitch is
            // retried on the next five-second tick.
            if (glitches[i].PlayGlitch())
                glitchTime = GameManager.GameTime + GlitchCooldownMinutes;
        }
    }

    void HandlePause(bool pause)
    {
        this.pause = pause;
    }
}
