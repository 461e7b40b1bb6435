/*
 * Drives a character's Spine skeleton: the public Play methods pick a facing and an animation
 * name, and SetAnim starts that animation on track 0 unless it is already current. Spine start,
 * end and complete callbacks, plus named animation events, set the Player's animationPlaying and
 * isKneeling flags and play a chop sound. Global pause and fast-forward events rescale the
 * skeleton's time scale. Trigger contacts swap the skin or the sorting layer. While idle, a
 * coroutine now and then plays a one-shot idle variant and queues the looping idle back, and any
 * later successful SetAnim call stops it.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    /// <summary>
    /// Latest track-0 entry returned by Spine, written by SetAnim and IdleRoutine;
    /// GetCurrentAnimTime and SetAnimTime read and seek it.
    /// </summary>
    private TrackEntry trackEntry;

    /// <summary>
    /// Name from the last SetAnim call that went through; IdleRoutine's variants don't change it,
    /// so it stays "idle_1" while they play.
    /// </summary>
    public string currentAnimName;
    public string insideSkinName;

    private Player player;
    private bool pause = false; //get when global setting paused
    private bool fastForward = false;
    /// <summary>
    /// Keeps PlayIdle from starting a second IdleRoutine; SetAnim clears it when it stops the
    /// coroutines.
    /// </summary>
    private bool idleRoutineRunning = false;
    public bool isLooping;
    /// <summary>
    /// 1 while running and 0 while paused; it is multiplied by GameManager.FastForwardSpeed, so a
    /// pause gives time scale 0 at any speed.
    /// </summary>
    private float tempTimeScale;

    public SkeletonAnimation skeletonAnimation;

    private bool m_FaceLeft;

    public bool FaceLeft
    {
        get { return m_FaceLeft; }

        set
        {
            m_FaceLeft = value;
            skeletonAnimation.skeleton.FlipX = m_FaceLeft;
        }
    }

    public Skeleton skeleton
    {
        get { return skeletonAnimation.skeleton; }
    }

    private void Awake()
    {
        tempTimeScale = 1f;
        player = GetComponent<Player>();
        // Game events are hooked here and the Spine state handlers in Start; all of them are
        // removed in OnDestroy.
        ApplicationEvents.OnGamePause += HandlePause;
        ApplicationEvents.OnFastForward += HandleFastForward;
    }

    private void Start()
    {
        skeletonAnimation.state.Event += HandleEvent;
        skeletonAnimation.state.Start += HandleStart;
        skeletonAnimation.state.End += HandleEnd;
        // Complete also goes to HandleEnd, so on a looping animation animationPlaying turns false
        // at the end of its first cycle and stays false until the next entry starts.
        skeletonAnimation.state.Complete += HandleEnd;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        ApplicationEvents.OnGamePause -= HandlePause;
        ApplicationEvents.OnFastForward -= HandleFastForward;
        skeletonAnimation.state.Event -= HandleEvent;
        skeletonAnimation.state.Start -= HandleStart;
        skeletonAnimation.state.End -= HandleEnd;
        skeletonAnimation.state.Complete -= HandleEnd;
    }

    private void HandleStart(TrackEntry entry)
    {
        // Each new entry clears kneeling; only an "unload_start" event sets it again.
        player.isKneeling = false;
        player.animationPlaying = true;
    }

    private void HandleEnd(TrackEntry entry)
    {
        player.isKneeling = false;
        player.animationPlaying = false;
    }

    private void HandleEvent(TrackEntry entry, Spine.Event e)
    {
        // Names are compared with the event names keyed in the skeleton data; any other event is
        // ignored.
        if (e.Data.Name == "hit")
        {
            AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_woodChop, transform.position);   
        }
        else if (e.Data.Name == "unload_start")
        {
            player.isKneeling = true;
        }
        else if (e.Data.Name == "unload_stop")
        {
            player.isKneeling = false;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("powerplant"))
        {
            GetComponent<MeshRenderer>().sortingOrder = GamePlayerSettings.PowerplantLayer;
        }

        if (other.gameObject.CompareTag("shelter"))
        {
            // The slots are reset to the setup pose and the current animation is reapplied, so the
            // new skin's attachments show in the same frame.
            skeleton.SetSkin(insideSkinName);
            skeleton.SetSlotsToSetupPose();
            skeletonAnimation.AnimationState.Apply(skeleton);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("powerplant"))
        {
            GetComponent<MeshRenderer>().sortingOrder = GamePlayerSettings.WalkingLayer;
        }
        if (other.gameObject.CompareTag("shelter"))
        {
            // Leaving a shelter always restores the "suit" skin, whatever skin was set before
            // entering.
            skeleton.SetSkin("suit");
            skeleton.SetSlotsToSetupPose();
            skeletonAnimation.AnimationState.Apply(skeleton);
        }
    }

    private void HandlePause(bool pause)
    {
        this.pause = pause;

        if (pause)
        {
            tempTimeScale = 0f;
        }
        else
        {
            tempTimeScale = 1f;
        }

        // Example: unpausing with FastForwardSpeed 2 gives 1 × 2 = 2, and pausing gives 0.
        skeletonAnimation.timeScale = tempTimeScale * GameManager.FastForwardSpeed;
    }

    private void HandleFastForward(bool fast)
    {
        // While paused the scale stays at 0; HandlePause reads FastForwardSpeed again when the
        // game is unpaused.
        if (!pause)
        {
            skeletonAnimation.timeScale = tempTimeScale * GameManager.FastForwardSpeed;
        }
    }

    void SetAnim(string animName, bool loop)
    {
        // A call with the current name does nothing, so the animation isn't restarted from its
        // first frame. This also means a finished one-shot such as "unload" can't replay until
        // another name has been set. Null or empty names are ignored.
        if (currentAnimName == animName || string.IsNullOrEmpty(animName))
            return;

        // IdleRoutine is the only coroutine this class starts.
        if (idleRoutineRunning)
        {
            StopAllCoroutines();
            idleRoutineRunning = false;
        }

        currentAnimName = animName;
        isLooping = loop;
        trackEntry = skeletonAnimation.state.SetAnimation(0, animName, loop);
    }

    /// <summary>
    ///  stay - if true trans to idle, if false trans to walk
    /// </summary>
    /// <param name="stay"></param>
    public void Walk(bool stay)
    {
        if (stay)
        {
            PlayIdle();
        }
        else
        {
            PlayWalk();
        }
    }

    void PlayWalk()
    {
        // If the target x equals the current x, the facing is left as it is.
        if (player.targetNodePos.x > transform.position.x)
        {
            FaceLeft = false;
        }
        else if (player.targetNodePos.x < transform.position.x)
        {
            FaceLeft = true;
        }

        SetAnim("walk", true);
    }

    public void PlayWoodWork()
    {
        FaceLeft = true;
        SetAnim("timberman", false);
    }

    public void PlayLearn()
    {
        FaceLeft = true;
        SetAnim("sitting_loop", true);
    }

    public void PlayUnload()
    {
        SetAnim("unload", false);
    }

    /// <summary>
    /// With null, the current facing is kept.
    /// </summary>
    public void PlayWorkTerminal(bool? faceLeft = null)
    {
        if (faceLeft != null)
        {
            FaceLeft = faceLeft.Value;
        }

        SetAnim("botanic", true);
    }

    /// <summary>
    /// An explicit facing wins; otherwise the character turns toward player.targetNodePos and keeps
    /// its facing when the x values are equal.
    /// </summary>
    public void PlayIdle(bool? faceLeft = null)
    {
        if (faceLeft != null)
        {
            FaceLeft = faceLeft.Value;
        }
        else if (player.targetNodePos.x > transform.position.x)
        {
            FaceLeft = false;
        }
        else if (player.targetNodePos.x < transform.position.x)
        {
            FaceLeft = true;
        }

        SetAnim("idle_1", true);

        // SetAnim returns early when "idle_1" is already current, so this flag is what stops
        // repeated PlayIdle calls from stacking routines.
        if (!idleRoutineRunning)
        {
            StartCoroutine("IdleRoutine");
        }
       
    }

    public void PlayEat()
    {
        FaceLeft = false;
        SetAnim("food", true);
    }

    public void PlayDeath()
    {
        SetAnim("death_2", false);
    }

    public void PlayDie()
    {
        SetAnim("death_1", false);
    }

    public float GetCurrentAnimTime()
    {
        // trackEntry is null until SetAnim or IdleRoutine has set an animation.
        Debug.Log(gameObject.name + " ============== get track time " + trackEntry.trackTime);
        return trackEntry.trackTime;
    }

    private IEnumerator IdleRoutine()
    {
        // The routine ends by starting a new copy of itself instead of looping, so the flag stays
        // true until SetAnim stops it.
        idleRoutineRunning = true;

        yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 20f));

        float r = UnityEngine.Random.value;

        // Even odds: a Random.value above 0.5 picks "idle_2", anything else "idle_3".
        if (r > 0.5f)
        {
            trackEntry = skeletonAnimation.state.SetAnimation(0, "idle_2", false);
        }
        else
        {
            trackEntry = skeletonAnimation.state.SetAnimation(0, "idle_3", false);
        }

        // Queued with a delay of 0 after a non-looping variant, so "idle_1" loops again once the
        // variant finishes.
        trackEntry = skeletonAnimation.state.AddAnimation(0, "idle_1", true, 0f);
        // The next cycle starts at once, so its 10 to 20 second wait overlaps the variant playing.
        StartCoroutine("IdleRoutine");
    }

    /// <summary>
    /// Resumes an animation at a saved time. With skipEvents, AnimationLast is set to the same time
    /// so that events keyed before it don't fire on the next update.
    /// </summary>
    public void SetAnimTime(string name, bool loop, float time, bool skipEvents)
    {
        SetAnim(name, loop);
        // A time of 0 or less leaves the entry at its start. If the name is already current,
        // SetAnim returns early and the existing entry is seeked instead.
        if (time > 0 && trackEntry != null)
        {
            trackEntry.trackTime = time;

            if(skipEvents)
            {
                trackEntry.AnimationLast = time;
            }
        }
    }
}
