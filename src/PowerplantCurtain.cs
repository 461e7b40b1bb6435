/*
 * Moves a curtain between two local heights to follow the powerplant. The not-working event lowers
 * it and the working event raises it, with a shield sound only when the position actually changes,
 * and the powerplant sound loop is stopped or started. Start snaps the curtain to its saved up or
 * down position without animating, and the save event stores that flag. Movement runs in a single
 * coroutine whose speed scales with game speed and fast-forward.
 */
using System.Collections;
using UnityEngine;

public class PowerplantCurtain : MonoBehaviour
{

    [SerializeField]
    private float curtainMinY;
    [SerializeField]
    private float curtainMaxY;
    [SerializeField]
    private float curtainMoveSpeed;

    private float curtainTargetY;
    private Vector3 curtainPos;

    /// <summary>
    /// Found with FindObjectOfType on first access and cached after that.
    /// </summary>
    private static PowerplantCurtain s_Instance;

    public static PowerplantCurtain Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<PowerplantCurtain>();
            }

            return s_Instance;
        }
    }

    private bool m_curtainUp;

    public bool CurtainUp
    {
        get
        {
            return m_curtainUp;
        }

        set
        {
            m_curtainUp = value;
        }
    }

    void Awake ()
    {
        // Stored so MoveCurtain keeps the starting x and z and changes only y.
        curtainPos = transform.localPosition;
        ApplicationEvents.OnSave += HandleSaveData;
        ApplicationEvents.OnPowerplantNotWorking += HandleNoEnergy;
    }

    void Start ()
    {
        CurtainUp = SaveManager.Instance.SaveData.gameData.PowerplantCurtain.isUp;

        SetCurtainPosOnStart();
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnPowerplantNotWorking -= HandleNoEnergy;
        ApplicationEvents.OnSave -= HandleSaveData;
        // The null check skips stopping the loop when no AudioManager instance exists during
        // teardown.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_powerplant);
        }
    }

    void HandleSaveData ()
    {
        SaveManager.Instance.SaveData.gameData.PowerplantCurtain.isUp = CurtainUp;
    }

    private void SetCurtainPosOnStart ()
    {
        if (CurtainUp)
        {
            curtainTargetY = curtainMaxY;
            curtainPos.y = curtainTargetY;
            transform.localPosition = curtainPos;
        }
        else
        {
            curtainTargetY = curtainMinY;
            curtainPos.y = curtainTargetY;
            transform.localPosition = curtainPos;
        }
    }

    private void HandleNoEnergy (bool noEnergy)
    {
        if (noEnergy)
        {
            if (CurtainUp)
            {

                CurtainUp = false;
                curtainTargetY = curtainMinY;
                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_powerplantShieldDown);
            }

            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_powerplant);
        }
        else if (!noEnergy)
        {
            if (!CurtainUp)
            {
                CurtainUp = true;
                curtainTargetY = curtainMaxY;
               AudioManager.Instance. PlayOnce(AudioManager.Instance.game_powerplantShieldUp);
            }

            AudioManager.Instance.PlaySimpleLoop(AudioManager.Instance.game_powerplant);
        }


        // Stopping any running move first leaves a single coroutine steering toward the new
        // target.
        StopAllCoroutines();
        StartCoroutine("MoveCurtain");
    }

    private IEnumerator MoveCurtain ()
    {
        // Steps until the curtain is within 0.015 of the target, then sets the exact target
        // height.
        while (!MathTools.Approximation(transform.localPosition.y, curtainTargetY, 0.015f))
        {
            curtainPos.y = Mathf.MoveTowards(transform.localPosition.y, curtainTargetY, curtainMoveSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed);
            transform.localPosition = curtainPos;
            yield return new WaitForEndOfFrame();
        }

        curtainPos.y = curtainTargetY;
        transform.localPosition = curtainPos;
    }
}
