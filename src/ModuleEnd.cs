/*
 * A lazily found singleton that swaps to the green sprite and sends a ShipReady notification
 * whenever GameManager.ModulesRepaired is true. The check runs at Start and after each module
 * repair.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleEnd : MonoBehaviour
{
    [SerializeField]
    private Sprite moduleEndGreen;

    private static ModuleEnd s_Instance;

    public static ModuleEnd Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<ModuleEnd>();
            }
            return s_Instance;
        }
    }

    void Start()
    {
        SetGreenLight();
    }

    public void SetGreenLight()
    {
        // Each call made while the flag holds sends the notification again.
        if (GameManager.ModulesRepaired)
        {
            ApplicationEvents.OnNotification.Invoke(NotificationManager.Type.ShipReady, true);
            GetComponent<SpriteRenderer>().sprite = moduleEndGreen;
        }
    }
}
