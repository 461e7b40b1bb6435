using UnityEngine;

/// <summary>
/// Owns every sound of the game as an AudioSource set up in the scene, and plays them: one-shots,
/// positional sounds and simple loops. Kept across scenes (one instance), so the first scene that
/// holds one brings it and later copies remove themselves.
/// </summary>
public class AudioManager : MonoBehaviour {

    static AudioManager s_Instance;

    public AudioSource music;

    [Header("UI")]
    public AudioSource ui_Click;
    public AudioSource ui_MouseHover;
    public AudioSource ui_buttonWrong;
    public AudioSource ui_FastForward;

    [Header("Game")]
    public AudioSource game_popupOn;
    public AudioSource game_notificationON;
    public AudioSource game_notificationOFF;
    public AudioSource game_repairDone;
    public AudioSource game_upgradeDone;
    public AudioSource game_damage;
    public AudioSource game_earthquake;
    public AudioSource game_deadBody;
    public AudioSource game_death;
    public AudioSource game_electroDelivery;
    public AudioSource game_electroPickup;
    public AudioSource game_woodDelivery;
    public AudioSource game_woodChop;
    public AudioSource game_fridge;
    public AudioSource game_furnace;
    public AudioSource game_powerplant;
    public AudioSource game_powerplantShieldDown;
    public AudioSource game_powerplantShieldUp;
    public AudioSource game_wind;
    public AudioSource game_monolith1;
    public AudioSource game_monolith2;
    public AudioSource game_monolith3;
    public AudioSource game_monolithquake;
    public AudioSource game_survivalGong;

    [Header("Random variations")]
    public AudioSource[] game_activeGlitch;
    public AudioSource[] game_playerGlitch;
    public AudioSource[] game_storyGlitch;
    public AudioSource[] game_woodCrack;
    /// <summary>
    /// MonolithGame plays entries 0 to 3, so this needs at least four sources.
    /// </summary>
    public AudioSource[] game_hoshin;

    public static AudioManager Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<AudioManager>();
            }
            return s_Instance;
        }
    }

    void Awake() {
        // A scene loaded later brings its own copy; the one kept from an earlier scene wins.
        if (Instance != this) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        PlaySimpleLoop(music);
    }

    public void PlayOnce(AudioSource source) {
        source.loop = false;
        source.Play();
    }

    /// <summary>
    /// Moves the source to the given world position first, so the sound comes from there.
    /// </summary>
    public void SetPositionAndPlay(AudioSource source, Vector3 position) {
        source.transform.position = position;
        PlayOnce(source);
    }

    public void StopPlay(AudioSource source) {
        source.Stop();
    }

    /// <summary>
    /// Starts a looping sound; a loop that is already playing goes on without restarting.
    /// </summary>
    public void PlaySimpleLoop(AudioSource source) {
        source.loop = true;
        if (!source.isPlaying) {
            source.Play();
        }
    }

    public void StopSimpleLoop(AudioSource source) {
        source.loop = false;
        source.Stop();
    }

    public void StopMusic() {
        music.Stop();
    }
}
