/*
 * Shows one grave slot and stores its presence and name in the save data's Grave array at
 * graveIndex. Start loads both values, OnSave writes them back, and Burry marks the grave present
 * with a name.
 */
using UnityEngine;

public class Grave : MonoBehaviour
{
    /// <summary>
    /// Selects the entry in the saved Grave array; the inspector limits it to 0..4.
    /// </summary>
    [Range(0, 4)] [SerializeField] private int graveIndex;
    [SerializeField] private GameObject graveObject;

    private string m_Name;
    private bool m_IsPresent;

    public string Name
    {
        get => m_Name;
        private set => m_Name = value;
    }

    public bool IsPresent
    {
        get => m_IsPresent;
        private set
        {
            m_IsPresent = value;
            // Presence toggles the grave object's visibility.
            graveObject.SetActive(m_IsPresent);
        }
    }

    private void Awake()
    {
        ApplicationEvents.OnSave += HandleSaveData;
    }


    private void Start()
    {
        IsPresent = SaveManager.Instance.SaveData.gameData.Grave[graveIndex].isPresent;
        Name = SaveManager.Instance.SaveData.gameData.Grave[graveIndex].name;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnSave -= HandleSaveData;
    }


    private void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.Grave[graveIndex].isPresent = IsPresent;
        SaveManager.Instance.SaveData.gameData.Grave[graveIndex].name = Name;
    }


    public void Burry(string name)
    {
        IsPresent = true;
        Name = name;
    }
}
