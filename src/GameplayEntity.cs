/*
 * Keeps this object's entry in SelectableObjects in step with its type, and tracks camera focus
 * and menu selection. AllwaysSelectable joins on enable. SelectableOnlyWhenBroken and Grave are
 * rechecked each frame against the canvas's broken flag or the child Grave's presence. Every type
 * leaves on disable. The static CurrentFocus names the focused entity, and ForceDeselectEntity
 * closes its menu and unselects it. Zoom-out events and the canvas's OnHide clear menu selection.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

public class GameplayEntity : MonoBehaviour
{
    public enum EntityType
    {
        AllwaysSelectable,
        SelectableOnlyWhenBroken,
        Grave
    }

    [SerializeField]
    private EntityType m_Type;

    // Indicator that we have focus of camera
    public static GameplayEntity CurrentFocus;
    /// <summary>
    /// Guards against adding twice to SelectableObjects and removing an entity that was never
    /// added.
    /// </summary>
    private bool IsAdded { get; set; }
    private bool m_IsMenuSelected = false;
    private Grave m_Grave;

    public bool IsMenuSelected
    {
        get
        {
            return m_IsMenuSelected;
        }
        // Logs with a stack trace only on a real change; the value is stored either way.
        private set
        {
            if (m_IsMenuSelected != value)
            {
                string log = string.Format(
                    "IsMenuSelected state changed on {0} from {2} to {3}. Stack {1}.",
                    this.name, StackTraceUtility.ExtractStackTrace(), m_IsMenuSelected, value);
                Debug.Log(log);
            }
            m_IsMenuSelected = value;
        }
    }

    private SpriteSelector Selector { get; set; }
    private ASelectableCanvas Canvas { get; set; }
    private ISelectableCanvas Menu { get; set; }

    private Grave Grave
    {
        get
        {
            if (m_Grave == null)
            {
                m_Grave = GetComponentInChildren<Grave>();
            }
            return m_Grave;
        }
    }

    /// <summary>
    /// Closes the menu first, then clears the highlight, then drops the static focus.
    /// </summary>
    public static void ForceDeselectEntity()
    {
        if (CurrentFocus != null)
        {
            if (CurrentFocus.IsMenuSelected)
            {
                CurrentFocus.DeselectMenu();
            }
            CurrentFocus.NotifyFocusLost();
            CurrentFocus = null;
        }
    }

    private void AddToSelectables()
    {
        if (!IsAdded)
        {
            SelectableObjects.Add(this);
            IsAdded = true;
        }
    }

    private void RemoveFromSelectables()
    {
        if (IsAdded)
        {
            SelectableObjects.Remove(this);
            IsAdded = false;
        }
    }

    void Awake()
    {
        Selector = GetComponentInChildren<SpriteSelector>(true);
        Canvas = GetComponentInChildren<ASelectableCanvas>(true);
        // Searches include inactive children; Canvas must be found, as OnHide is subscribed right
        // away.
        Menu = GetComponentInChildren<ISelectableCanvas>(true);

        Canvas.OnHide += DeselectMenu;
    }

    void Update()
    {
        // AllwaysSelectable has no case here; OnEnable alone adds it.
        switch (m_Type)
        {
            case EntityType.SelectableOnlyWhenBroken:
                if (Canvas.IsBroken)
                    AddToSelectables();
                else
                    RemoveFromSelectables();
                break;
            case EntityType.Grave:
                Grave grave = this.Grave;
                if (grave != null)
                {
                    if (grave.IsPresent)
                    {
                        AddToSelectables();
                    }
                    else
                    {
                        RemoveFromSelectables();
                    }
                }
                else
                {
                    // Grave retries GetComponentInChildren on every access, so this warning
                    // repeats each frame.
                    Debug.LogWarning(
                        "EntityType.Grave that doesn't have Grave component won't work and will burn CPU!!!");
                }
                break;
        }
    }

    void OnEnable()
    {
        switch (m_Type)
        {
            case EntityType.AllwaysSelectable:
                AddToSelectables();
                break;
            case EntityType.SelectableOnlyWhenBroken:
            default:
                break;
        }

        // Subscribed on each enable and removed in OnDisable, so handlers do not pile up.
        ApplicationEvents.OnZoomOut += DeselectMenu;
        ApplicationEvents.OnZoomOut += NotifyFocusLost;
    }

    void OnDisable()
    {
        RemoveFromSelectables();

        ApplicationEvents.OnZoomOut -= DeselectMenu;
        ApplicationEvents.OnZoomOut -= NotifyFocusLost;
    }

    /// <summary>
    /// Highlights the sprite and starts with the menu closed.
    /// </summary>
    public void NotifyFocusGained()
    {
        Selector.Select();
        IsMenuSelected = false;
    }

    public void SelectMenu()
    {
        // Selected only when Menu.SetFocus reports success.
        IsMenuSelected = Menu.SetFocus();
    }

    public void DeselectMenu()
    {
        IsMenuSelected = false;
        // Also clears the EventSystem's selected UI object so no menu widget keeps focus.
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void NotifyFocusLost()
    {
        Selector.UnSelect();
        IsMenuSelected = false;
    }
}
