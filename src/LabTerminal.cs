/*
 * Tracks the lab terminal's broken, repair and power state and shows it through a light animation.
 * A symmetry level of 1 or more breaks it, which registers it with BreakManager and withers the
 * lab plants. A repair spends electro and finishes when GameManager.GameTime reaches a finish time
 * proportional to the cost. Power state arrives through ApplicationEvents.OnNoPower, and state is
 * loaded in Start and written to the save data on OnSave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LabTerminal : MonoBehaviour, IDamageable
{
    [SerializeField]
    public int repairElectroCost;

    private bool m_isBroken;
    public bool isRepairing;

    [HideInInspector]
    public float repairProgress;

    private float repairStartTime; 
    private float repairFinishTime;

    [SerializeField, Space(10)]
    private Animator lightAnimator;

    /// <summary>
    /// Starts false, so until OnNoPower reports power, a working terminal shows the no-power clip.
    /// </summary>
    private bool gotPower;
    private float m_SymmetryLevel;

    public bool IsBroken
    {
        get
        {
            return m_isBroken;
        }

        set
        {
            m_isBroken = value;
            if (m_isBroken)
            {
                BreakManager.AddBrokenIDamagable(this);
                // Breaking withers the plants through the Plants singleton; a repair does not
                // regrow them.
                Plants.Instance.HidePlants();
            }
            else
            {
                BreakManager.RemoveBrokenIDamagable(this);
            }
            // Both branches refresh the light so that it follows the new state.
            SetContainerLight();
        }
    }

    public float SymmetryLevel
    {
        get
        {
            return m_SymmetryLevel;
        }

        set
        {
            m_SymmetryLevel = value;
            if (SymmetryLevel >= 1)
            {
                IsBroken = true;
            }
        }
    }

    public float FixTime
    {
        get
        {
            return repairFinishTime;
        }
    }

    private void Awake()
    {
        ApplicationEvents.OnNoPower += NotifyNoEnergy;
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start ()
    {
        // IsBroken is loaded before isRepairing, so the light first shows the broken clip; a
        // resumed RepairRoutine then switches it to the repairing clip.
        IsBroken = SaveManager.Instance.SaveData.gameData.LabTerminal.isBroken;
        SymmetryLevel = SaveManager.Instance.SaveData.gameData.LabTerminal.symmetryLevel;
        isRepairing = SaveManager.Instance.SaveData.gameData.LabTerminal.isRepairing;
        repairStartTime = SaveManager.Instance.SaveData.gameData.LabTerminal.repairStartTime;
        repairFinishTime = SaveManager.Instance.SaveData.gameData.LabTerminal.repairEndTime;

        if (isRepairing)
        {
            StartCoroutine("RepairRoutine");
        }
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnNoPower -= NotifyNoEnergy;
        ApplicationEvents.OnSave -= HandleSaveData;
    }

    private void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.LabTerminal.isRepairing = isRepairing;
        SaveManager.Instance.SaveData.gameData.LabTerminal.repairStartTime = repairStartTime;
        SaveManager.Instance.SaveData.gameData.LabTerminal.repairEndTime = repairFinishTime;
        SaveManager.Instance.SaveData.gameData.LabTerminal.isBroken = IsBroken;
        SaveManager.Instance.SaveData.gameData.LabTerminal.symmetryLevel = SymmetryLevel;
    }

    private void NotifyNoEnergy(bool notWorking)
    {
        // The parameter is true when power is lost, so gotPower is its negation.
        gotPower = !notWorking;
        Debug.Log("lab terminal gotPower "+gotPower);
        SetContainerLight();
    }

    private void SetContainerLight()
    {
        // Clips are chosen by priority: repairing, then broken, then no power, then working.
        if (isRepairing)
        {
            lightAnimator.Play("labTerminalLightRepairing");
        }
        else if (IsBroken)
        {
            lightAnimator.Play("labTerminalLightNotWorking");
        }
        else if (!gotPower)
        {
            lightAnimator.Play("labTerminalLightNoPower");
        }
        else
        {
            lightAnimator.Play("labTerminalLightWorking");
        }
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

    private IEnumerator RepairRoutine()
    {
        // isRepairing is already true here, so this shows the repairing clip.
        SetContainerLight();
        while (isRepairing)
        {
            yield return new WaitForEndOfFrame();
            float diff = repairFinishTime - repairStartTime;
            float curDiff = repairFinishTime - GameManager.GameTime;
            // Same as 1 - remaining / total; with start 0, finish 40 and GameTime 10 it gives
            // 0.25.
            repairProgress = (100 - curDiff*100/diff)/100;
          
            if (repairProgress >= 1)
            {
                // isRepairing is cleared before IsBroken, so the setter's light refresh falls
                // through to the no-power or working clip.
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
