/*
 * Shows a glitch object for the length of a randomly chosen story glitch sound, played at the
 * glitch's position. Time counts only while the game is not paused, and pausing also freezes the
 * glitch animator and the sound. PlayGlitch runs the glitch only when the trigger sprite is
 * visible to a camera and reports whether it did; ForceGlitch skips that check.
 */
using System.Collections;
using UnityEngine;

public class StoryGlitch : MonoBehaviour
{
    [SerializeField]
    GameObject glitch;

    Animator glitchAnim;
    WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

    [SerializeField]
    SpriteRenderer triggerRenderer;

    AudioSource sound;

    public int index;


    public float timer;
    bool pause;

    // Use this for initialization
    void Awake ()
    {
        glitchAnim = glitch.GetComponent<Animator>();
        ApplicationEvents.OnGamePause += HandlePause;
    }

	void Start()
	{
		// Moves the trigger sprite onto the glitch so visibility is tested where the glitch
		// appears.
		triggerRenderer.transform.position = glitch.transform.position;
		DisableGlitch();
	}

	void OnDestroy ()
    {
        ApplicationEvents.OnGamePause -= HandlePause;
    }

    void HandlePause (bool pause)
    {
        this.pause = pause;
        if (pause)
        {
            glitchAnim.speed = 0;
            // sound stays null until the first glitch has played, hence the checks.
            if (sound != null && sound.isPlaying)
            {
                sound.Pause();
            }
        }
        else
        {
            glitchAnim.speed = 1;
            if (sound != null)
            {
                sound.UnPause();
            }
        }
    }

    [ContextMenu("glitch")]
    public bool PlayGlitch ()
    {
        if (triggerRenderer.isVisible)
        {
            StartCoroutine("StartGlitchRoutine");
            return true;
        }

        return false;
    }

    public void ForceGlitch ()
    {
        StartCoroutine("StartGlitchRoutine");
    }

    IEnumerator StartGlitchRoutine ()
    {
        glitch.SetActive(true);
        sound = AudioManager.Instance.game_storyGlitch[Random.Range(0,AudioManager.Instance.game_storyGlitch.Length)];
        AudioManager.Instance.SetPositionAndPlay(sound, glitch.transform.position);

        timer = 0;

        // Counts unpaused frame time up to the clip length, so a pause stretches the glitch
        // instead of cutting it short.
        while (timer < sound.clip.length)
        {
            yield return deleyFrame;
            if (!pause)
            {
                timer += Time.deltaTime;
            }
        }
        DisableGlitch();
    }

    private void DisableGlitch ()
    {
        glitch.SetActive(false);
    }
}
