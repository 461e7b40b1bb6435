/*
 * Plays a short glitch effect on the character. It gives the MeshRenderer a new copy of the glitch
 * material carrying the character's texture, plays a random glitch sound, and puts the original
 * material back after 1.3 seconds. A 40 second cooldown follows before ActivateGlitch accepts
 * another call.
 */
using System.Collections;
using UnityEngine;

public class GlitchController : MonoBehaviour
{
    [SerializeField]
    private Material glitchMaterial;
    /// <summary>
    /// Read in Awake through Renderer.material, which gives this renderer its own material
    /// instance.
    /// </summary>
    private Material defaultMaterial;
    private Texture defaultTexture;
    /// <summary>
    /// True only during the 1.3 second visual phase; glitchRoutineRunning covers that phase and the
    /// cooldown.
    /// </summary>
    public bool glitchActive = false;
    private bool glitchRoutineRunning = false;
    private Player m_player;
    private Player Player
    {
        get
        {
            if (m_player == null)
            {
                m_player = base.gameObject.GetComponent<Player>();
            }
            return m_player;
        }
    }

    private MeshRenderer m_playerMesh;
    private MeshRenderer PlayerMesh
    {
        get
        {
            if (m_playerMesh == null)
            {
                m_playerMesh = base.gameObject.GetComponent<MeshRenderer>();
            }
            return m_playerMesh;
        }
    }

    private void Awake()
    {
        defaultMaterial = PlayerMesh.material;
        defaultTexture = defaultMaterial.GetTexture("_MainTex");
    }

    [ContextMenu("glitch")]
    public void ActivateGlitch()
    {
        // Calls during the effect or the cooldown are dropped, not queued.
        if (glitchRoutineRunning)
            return;

        StartCoroutine("PlayGlitchRoutine");
    }

    private IEnumerator PlayGlitchRoutine()
    {
        glitchActive = true;
        glitchRoutineRunning = true;
        // Each character glitches with its own copy of the glitch material, holding its texture.
        PlayerMesh.material = new Material(glitchMaterial);
        PlayerMesh.material.SetTexture("_MainTex", defaultTexture);

        // Integer Random.Range excludes its upper bound, so any index of the clip array can be
        // picked.
        AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_playerGlitch[
            UnityEngine.Random.Range(0, AudioManager.Instance.game_playerGlitch.Length)], transform.position);

        // Timeline: glitched from 0 to 1.3 seconds, cooldown from 1.3 to 41.3 seconds.
        yield return new WaitForSeconds(1.3f);

        PlayerMesh.material = defaultMaterial;
        glitchActive = false;

        yield return new WaitForSeconds(40f);

        glitchRoutineRunning = false;
    }
}
