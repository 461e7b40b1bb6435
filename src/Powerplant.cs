/*
 * Tracks whether the powerplant is broken and runs its timed repair, keeping that state in the
 * save data. Start reads the saved flags and resumes an unfinished repair, and the save event
 * writes them back. Setting IsBroken raises the powerplant-not-working event and replays the light
 * animation, which shows repairing before broken. Repair charges electro and RepairByEngeener does
 * not. Both set a finish time and start the same coroutine, which polls game time each frame until
 * progress reaches 1.
 */
using System.Collections;
using UnityEngine;

public class Powerplant : MonoBehaviour, IDamageable
{

    /// <summary>
    /// Electro charged by Repair; it also sets the repair duration through
    /// TimeSettings.RepairFactor.
    /// </summary>
    [SerializeField]
    public int repairElectroCost;
    private bool m_isBroken;
    public bool isRepairing;

    [HideInInspector]
    public float repairProgress;

    private float repairStartTime;
    private float repairFinishTime;
    WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

    [Space(10)]
    [SerializeField]
    private Animator lightAnimator;

    public bool IsBroken
    {
        get
        {
            return m_isBroken;
        }

        set
        {
           
            m_isBroken = value;

            ApplicationEvents.OnPowerplantNotWorking.Invoke(m_isBroken);
            SetContainerLight();
        }
    }


    private float m_SymmetryLevel;

    /// <summary>
    /// Reads back the stored level; any assignment stores zero.
    /// </summary>
    public float SymmetryLevel
    {
        get
        {
            return m_SymmetryLevel;
        }

        set
        {
            m_SymmetryLevel = 0;
        }
    }

    public float FixTime
    {
        get
        {
            return repairFinishTime;
        }
    }

    void Awake ()
    {
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start ()
    {
        // IsBroken is set before isRepairing is loaded, so the light chosen here ignores a saved
        // repair; RepairRoutine sets the light again when it resumes.
        IsBroken = SaveManager.Instance.SaveData.gameData.Powerplant.isBroken;
        isRepairing = SaveManager.Instance.SaveData.gameData.Powerplant.isRepairing;
        repairStartTime = SaveManager.Instance.SaveData.gameData.Powerplant.repairStartTime;
        repairFinishTime = SaveManager.Instance.SaveData.gameData.Powerplant.repairEndTime;
        if (isRepairing)
        {
            StartCoroutine("RepairRoutine");
        }
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnSave -= HandleSaveData;
    }

    void HandleSaveData ()
    {
        SaveManager.Instance.SaveData.gameData.Powerplant.isRepairing = isRepairing;
        SaveManager.Instance.SaveData.gameData.Powerplant.repairStartTime = repairStartTime;
        SaveManager.Instance.SaveData.gameData.Powerplant.repairEndTime = repairFinishTime;
        SaveManager.Instance.SaveData.gameData.Powerplant.isBroken = IsBroken;
    }

    private void SetContainerLight()
    {
        if (isRepairing)
        {
            lightAnimator.Play("powerplantLightRepairing");
            return;
        }

        if (IsBroken)
        {
            lightAnimator.Play("powerplantLightNoPower");
            return;
        }

        lightAnimator.Play("powerplantLightWorking");
    }

    public void RepairByEngeener()
    {
        Debug.Log("engineer repair");
        repairStartTime = GameManager.GameTime;
        repairFinishTime = repairStartTime + TimeSettings.RepairFactor * repairElectroCost;
        isRepairing = true;
        StartCoroutine("RepairRoutine");
    }

    public void Repair()
    {
        Debug.Log("repair");
        repairStartTime = GameManager.GameTime;
        repairFinishTime = repairStartTime + TimeSettings.RepairFactor * repairElectroCost;
        GameManager.ElectroContainer.ResourcesCount -= repairElectroCost;
        isRepairing = true;
        StartCoroutine("RepairRoutine");
    }

    IEnumerator RepairRoutine ()
    {
        SetContainerLight();
        while (isRepairing)
        {
            yield return deleyFrame;
            float diff = repairFinishTime - repairStartTime;
            float curDiff = repairFinishTime - GameManager.GameTime;
            // Elapsed share of the repair window: start 100, finish 130 and game time 115 give
            // diff 30, curDiff 15 and progress 0.5.
            repairProgress = (100 - curDiff * 100 / diff) / 100;
            if (repairProgress >= 1)
            {
                // isRepairing is cleared before IsBroken so the light refresh in its setter picks
                // the working animation rather than the repairing one; clearing it also ends the
                // loop.
                isRepairing = false;
                IsBroken = false;
                SymmetryLevel = 0;
                ApplicationEvents.OnWorldSpaceCanvasUpdate.Invoke();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_repairDone, gameObject.transform.position);
                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.handyman);
            }
        }
    }

}
