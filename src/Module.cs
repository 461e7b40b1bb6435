/*
 * Runs one ship module. Its light animation reflects repair state, and a repair spends electro and
 * finishes against GameManager.GameTime. A finished repair slides the module toward targetPosY
 * while fading it out, then asks ModuleEnd to recheck whether the modules are repaired. Modules
 * that load as not broken are hidden at once. Broken and repair state are stored in the save entry
 * chosen by moduleIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Module : MonoBehaviour
{
    /// <summary>
    /// Index into the save data's Module array; the inspector limits it to 0 to 2.
    /// </summary>
    [SerializeField, Range(0, 2)]
    private int moduleIndex;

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
    /// Local Y captured in Start; HideModule moves from here to targetPosY.
    /// </summary>
    private float startingPosY;
    [SerializeField]
    private float targetPosY;

    [SerializeField]
    private GameObject moduleObject;
    private Vector3 modulePosition;

    public bool IsBroken
    {
        get
        {
            return m_isBroken;
        }

        set
        {
            // This setter only refreshes the light; unlike the heater and lab terminal, it does
            // not register with BreakManager.
            m_isBroken = value;
            SetContainerLight();
        }
    }
    
    private void Awake()
    {
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start()
    {
        // The position is captured before anything moves the module; modulePosition keeps this x
        // and z while HideModule changes only y.
        modulePosition = moduleObject.transform.localPosition;
        startingPosY = modulePosition.y;
        IsBroken = SaveManager.Instance.SaveData.gameData.Module[moduleIndex].isBroken;
        isRepairing = SaveManager.Instance.SaveData.gameData.Module[moduleIndex].isRepairing;
        if (isRepairing)
        {
            // Repair times are read only for an active repair, matching HandleSaveData, which
            // writes them only then.
            repairStartTime = SaveManager.Instance.SaveData.gameData.Module[moduleIndex].repairStartTime;
            repairFinishTime = SaveManager.Instance.SaveData.gameData.Module[moduleIndex].repairEndTime;
            StartCoroutine("RepairRoutine");
        }
     
        HideModuleOnStart();
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnSave -= HandleSaveData;

    }

    private void HandleSaveData()
    {
       SaveManager.Instance.SaveData.gameData.Module[moduleIndex].isRepairing = isRepairing;

        if (isRepairing)
        {
            SaveManager.Instance.SaveData.gameData.Module[moduleIndex].repairStartTime = repairStartTime;
            SaveManager.Instance.SaveData.gameData.Module[moduleIndex].repairEndTime = repairFinishTime;
        }
        SaveManager.Instance.SaveData.gameData.Module[moduleIndex].isBroken = IsBroken;
    }

    private void HideModuleOnStart()
    {
        // Only a broken module stays visible after loading; an unbroken one is switched off
        // without the fade.
        if (!IsBroken)
        {
            moduleObject.SetActive(false);
        }
    }

    private IEnumerator HideModule()
    {
        float time = 30;
        float timer = 0;

        float start = startingPosY;
        float end = targetPosY;
        float alpha = 1;
        // Collects the renderers under this component's GameObject, including its own, once before
        // the fade.
        SpriteRenderer[] children = GetComponentsInChildren<SpriteRenderer>();
        // Over 30 units of scaled game time the module moves and fades together; at timer 15 it is
        // halfway to targetPosY with alpha 0.5.
        while (timer < time)
        {
            modulePosition.y = Mathf.Lerp(start, end, timer / time);
            moduleObject.transform.localPosition = modulePosition;
            
            alpha = Mathf.Lerp(1, 0, timer /time);

            foreach (SpriteRenderer c in children)
            {
                Color newColor = c.color;
                newColor.a = alpha;
                c.color = newColor;
            }

            timer += Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
            yield return new WaitForEndOfFrame();
        }
        // The last frame drawn still has alpha above 0, so the object is switched off at the end.
        moduleObject.SetActive(false);
    }

    private void SetContainerLight()
    {
        // A broken module sets no trigger, so the animator stays in its current state.
        if (isRepairing)
        {
            lightAnimator.SetTrigger("repairing");
        }
        else if (IsBroken)
        {
        }
        else 
        {
            lightAnimator.SetTrigger("working");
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
        SetContainerLight();
        while (isRepairing)
        {
            // Two end-of-frame waits per check, so progress is recomputed every second frame.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            float diff = repairFinishTime - repairStartTime;
            float curDiff = repairFinishTime - GameManager.GameTime;
            // Same as 1 - remaining / total; it reaches 1 once GameTime passes repairFinishTime.
            repairProgress = (100 - curDiff * 100 / diff) / 100;

            if (repairProgress >= 1)
            {
                isRepairing = false;
                IsBroken = false;
                ApplicationEvents.OnWorldSpaceCanvasUpdate.Invoke();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_repairDone, gameObject.transform.position);
                // The hide starts after IsBroken is cleared, and ModuleEnd then rechecks
                // GameManager.ModulesRepaired.
                StartCoroutine("HideModule");
                ModuleEnd.Instance.SetGreenLight();
                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.handyman);
            }
        }
    }
}
