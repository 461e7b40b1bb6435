/*
 * A singleton that grows and withers the lab background plants by playing the showPlants and
 * hidePlants clips on its Animator. The plantsGrown flag makes each call do nothing when the
 * plants are already in the requested state. Loss of power and a broken lab terminal wither the
 * plants, and pausing zeroes the animator speed, then restores it.
 */
using UnityEngine;

public class Plants : MonoBehaviour
{
    private static Plants s_Instance;
    private bool plantsGrown;
    private float normalizedTime;
    private float tempAnimSpeed;

    private float m_startAnimSpeed;
    /// <summary>
    /// A set-once property: only the first value assigned while it is 0 is kept, so the base speed
    /// is not compounded. With base 1 and FastForwardSpeed 2, the first call sets speed 2; a later
    /// call tries to store 2, keeps 1, and sets 2 again.
    /// </summary>
    private float StartAnimSpeed
    {
        get
        {
            return m_startAnimSpeed;
        }
        set
        {
            if (m_startAnimSpeed == 0)
            {
                m_startAnimSpeed = value;
            }
        }
    }
    private Animator m_labBgAnim;

    /// <summary>
    /// Fetches the Animator from the singleton's GameObject on first use and caches it.
    /// </summary>
    public static Animator LabBgPlantsAnim
    {
        get
        {
            if (Instance.m_labBgAnim == null)
            {
                Instance.m_labBgAnim = Instance.gameObject.GetComponent<Animator>();
            }
            return Instance.m_labBgAnim;
        }
    }

    public static Plants Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<Plants>();
            }
            return s_Instance;
        }
    }

    private void Awake()
    {
        ApplicationEvents.OnGamePause += HandlePause;
        ApplicationEvents.OnNoPower += HandleNoEnergy;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnGamePause -= HandlePause;
        ApplicationEvents.OnNoPower -= HandleNoEnergy;
    }

    private void HandleNoEnergy(bool noEnergy)
    {
        if (noEnergy)
        {
            HidePlants();
        }
    }

    private void HandlePause(bool pause)
    {
        if (pause)
        {
            // The speed is saved so that resuming restores any fast-forward scaling.
            tempAnimSpeed = LabBgPlantsAnim.speed;
            LabBgPlantsAnim.speed = 0;
        }
        else
        {
            LabBgPlantsAnim.speed = tempAnimSpeed;
        }
    }

    public void ShowPlants()
    {
        if (plantsGrown)
        {
            return;
        }

        AnimatorStateInfo animState = LabBgPlantsAnim.GetCurrentAnimatorStateInfo(0);
        Debug.Log("normalized time: " + animState.normalizedTime);
        // If the current clip has not finished, the new clip starts at the complementary point, so
        // a plant withered by a quarter grows back from three quarters. A finished clip starts the
        // new one from 0.
        if (animState.normalizedTime < 1)
        {
            normalizedTime = 1 - animState.normalizedTime;
        }
        else
        {
            normalizedTime = 0;
        }

        LabBgPlantsAnim.Play("showPlants", -1, normalizedTime);

        StartAnimSpeed = LabBgPlantsAnim.speed;
        // The clip runs at the base speed times FastForwardSpeed as it stands at the moment of the
        // call.
        LabBgPlantsAnim.speed = StartAnimSpeed * GameManager.FastForwardSpeed;
      
        plantsGrown = true;
    }

    public void HidePlants()
    {
        if (!plantsGrown)
        {
            return;
        }

        AnimatorStateInfo animState = LabBgPlantsAnim.GetCurrentAnimatorStateInfo(0);
        Debug.Log("normalized time: " + animState.normalizedTime);
        // Same complementary start as ShowPlants: a grow stopped at 0.3 withers from 0.7.
        if (animState.normalizedTime < 1)
        {
            normalizedTime = 1 - animState.normalizedTime;
        }
        else
        {
            normalizedTime = 0;
        }
        LabBgPlantsAnim.Play("hidePlants", -1, normalizedTime);

        StartAnimSpeed = LabBgPlantsAnim.speed;
        LabBgPlantsAnim.speed = StartAnimSpeed * GameManager.FastForwardSpeed;

        plantsGrown = false;
    }
}
