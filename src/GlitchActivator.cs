/*
 * Tracks players inside a 2D trigger and drives the SymmetryLevel of the IDamageable found on a
 * parent. While any nearby player has SymmetryLevel exactly 1, CheckNearbyPlayerRoutine plays a
 * glitch and pushes the parent's level up toward 1. With players present but none at 1, it lets
 * the level decay toward 0. It runs while the player list is non-empty, and
 * DecreaseSymmetryLevelRoutine carries on the decay after the last player leaves. A glitch swaps
 * the listed renderers to glitch materials for 1.5 seconds and then blocks a new glitch for 20 to
 * 40 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlitchActivator : MonoBehaviour
{
    [SerializeField] private SpriteRenderer[] glitchSprite;
    [SerializeField] private MeshRenderer[] glitchMesh;

    [SerializeField] private Material glitchMaterialSprite;
    [SerializeField] private Material glitchMaterialMesh;
    /// <summary>
    /// Taken from the first renderer in each array in Awake and later put back on every renderer in
    /// that array.
    /// </summary>
    private Material defaultMaterialSprite;
    private Material defaultMaterialMesh;

    /// <summary>
    /// True from the start of a glitch until its cooldown ends.
    /// </summary>
    private bool glitchActive;
    private bool pause;
    private bool checkRoutineRunning;

    public List<Player> m_PlayerNearby;

    /// <summary>
    /// Builds a new list on each read, holding nearby players whose SymmetryLevel equals 1f
    /// exactly.
    /// </summary>
    private List<Player> SymmetryPlayerNearby
    {
        get
        {
            var temp = new List<Player>();
            for (var i = 0; i < PlayerNearby.Count; i++)
            {
                if (PlayerNearby[i].SymmetryLevel == 1f)
                    temp.Add(PlayerNearby[i]);
            }

            return temp;
        }
    }

    public List<Player> PlayerNearby
    {
        get
        {
            // Created on first use so the list is never null.
            if (m_PlayerNearby == null) m_PlayerNearby = new List<Player>();
            return m_PlayerNearby;
        }
        set => m_PlayerNearby = value;
    }


    private IDamageable m_IParent;

    private IDamageable IParent
    {
        get
        {
            // Cached once found; while no parent IDamageable exists the lookup repeats on each
            // access.
            if (m_IParent == null)
                m_IParent = GetComponentInParent(typeof(IDamageable)) as IDamageable;
            return m_IParent;
        }
    }

    private void Awake()
    {
        ApplicationEvents.OnGamePause += HandlePause;

        if (glitchSprite.Length > 0)
            defaultMaterialSprite = glitchSprite[0].material;

        if (glitchMesh.Length > 0)
            defaultMaterialMesh = glitchMesh[0].material;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            var player = other.gameObject.GetComponent<Player>();
            // Prevents the same player from being listed twice.
            if (!PlayerNearby.Contains(player))
                PlayerNearby.Add(player);
            // The check routine takes over the decay from the one started at the last exit.
            StopCoroutine("DecreaseSymmetryLevelRoutine");
            if (!checkRoutineRunning) StartCoroutine("CheckNearbyPlayerRoutine");
        }
    }


    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            var player = other.gameObject.GetComponent<Player>();
            if (PlayerNearby.Contains(player))
            {
                PlayerNearby.Remove(player);
                // Decay is started only when a parent exists and no player remains.
                if (IParent == null || PlayerNearby.Count > 0) return;

                // Keeps decaying damage after the last player leaves, since the check routine
                // stops when the list empties.
                StartCoroutine("DecreaseSymmetryLevelRoutine");
            }
        }
    }

    private void OnDisable()
    {
        // Disabling stops the routines, so they start anew when players come again, and a glitch
        // cut short puts the default material back.
        checkRoutineRunning = false;
        glitchActive = false;
        SetDefaultMaterial();
    }

    private void OnDestroy()
    {
        SetDefaultMaterial();
        ApplicationEvents.OnGamePause -= HandlePause;
    }

    private void HandlePause(bool pause)
    {
        // Read by CheckNearbyPlayerRoutine, which idles while this is true.
        this.pause = pause;
    }

    private IEnumerator DecreaseSymmetryLevelRoutine()
    {
        // Stops when the level reaches 0 or a player at full symmetry is nearby, at 1.5 times the
        // base speed.
        while (IParent.SymmetryLevel > 0f && SymmetryPlayerNearby.Count == 0)
        {
            yield return new WaitForEndOfFrame();
            IParent.SymmetryLevel =
                Mathf.MoveTowards(IParent.SymmetryLevel, 0f,
                    GamePlayerSettings.GetSymmetrySpeed * 1.5f * Time.deltaTime * GameManager.GameSpeed *
                    GameManager.FastForwardSpeed);
        }
    }

    private IEnumerator CheckNearbyPlayerRoutine()
    {
        checkRoutineRunning = true;
        while (PlayerNearby.Count > 0)
        {
            // While paused, the routine waits three frames per pass without touching the level.
            if (pause)
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
            else if (SymmetryPlayerNearby.Count > 0)
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                ActivateGlitch();

                if (IParent == null) continue;

                // The rise rate is 0.8 times the base speed per full-symmetry player, e.g. two
                // such players give 1.6 times.
                IParent.SymmetryLevel =
                    Mathf.MoveTowards(IParent.SymmetryLevel, 1f,
                        GamePlayerSettings.GetSymmetrySpeed * 0.8f * SymmetryPlayerNearby.Count * Time.deltaTime *
                        GameManager.GameSpeed * GameManager.FastForwardSpeed);
            }
            else
            {
                yield return new WaitForEndOfFrame();
                if (IParent == null) continue;

                // With no full-symmetry player nearby the level falls at 1.5 times the base speed.
                IParent.SymmetryLevel =
                    Mathf.MoveTowards(IParent.SymmetryLevel, 0,
                        GamePlayerSettings.GetSymmetrySpeed * 1.5f * Time.deltaTime * GameManager.GameSpeed *
                        GameManager.FastForwardSpeed);
            }
        }

        // Cleared on exit so the next entry starts a new routine.
        checkRoutineRunning = false;
    }


    [ContextMenu("glitch")]
    public void ActivateGlitch()
    {
        // The flag keeps glitches from overlapping and enforces the cooldown.
        if (!glitchActive)
            StartCoroutine("PlayGlitchRoutine");
    }

    private IEnumerator PlayGlitchRoutine()
    {
        glitchActive = true;
        AudioManager.Instance.SetPositionAndPlay(
            AudioManager.Instance.game_activeGlitch[
                Random.Range(0, AudioManager.Instance.game_activeGlitch.Length)],
            transform.position);

        if (glitchSprite.Length > 0)
            for (var i = 0; i < glitchSprite.Length; i++)
                glitchSprite[i].material = glitchMaterialSprite;

        if (glitchMesh.Length > 0)
            for (var i = 0; i < glitchMesh.Length; i++)
                glitchMesh[i].material = glitchMaterialMesh;

        // The glitch materials stay for 1.5 seconds, then a 20 to 40 second cooldown follows
        // before another glitch can start.
        yield return new WaitForSeconds(1.5f);
        SetDefaultMaterial();
        yield return new WaitForSeconds(Random.Range(20f, 40f));
        glitchActive = false;
    }


    private void SetDefaultMaterial()
    {
        if (glitchSprite.Length > 0)
            for (var i = 0; i < glitchSprite.Length; i++)
                glitchSprite[i].material = defaultMaterialSprite;

        if (glitchMesh.Length > 0)
            for (var i = 0; i < glitchMesh.Length; i++)
                glitchMesh[i].material = defaultMaterialMesh;
    }
}
