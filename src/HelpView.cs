/*
 * Shows the controls help screen when OnChangeView switches to HelpView and hides it for any other
 * view. IsJoystickConnected is constant false, so both ChangeVisibility and SwitchScreen end with
 * the pc image shown and the xBox image hidden. Awake resets the panel's anchored position to zero
 * and destroys the playStation object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TMPro;

public class HelpView : MonoBehaviour
{
    [SerializeField] private GameObject playStation;

    [SerializeField] private GameObject xBox;

    [SerializeField] private GameObject pc;

    private bool IsJoystickConnected => false;

    private void Awake()
    {
        ApplicationEvents.OnChangeView += ChangeVisibility;
        
        // A zero anchoredPosition puts the panel exactly on its anchors.
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        
        // destroy the unused image: pc and xBox are shown by ChangeVisibility and SwitchScreen
        Destroy(playStation);
    }

    public void SwitchScreen()
    {
        // With a joystick, each press would swap between the pc and xBox images; without one, the
        // pc image is forced on.
        if (IsJoystickConnected)
        {
            pc.SetActive(!pc.activeSelf);
            xBox.SetActive(!xBox.activeSelf);
            return;
        }
        
        xBox.SetActive(false);
        pc.SetActive(true);
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnChangeView -= ChangeVisibility;
    }

    #region Events
    
    void ChangeVisibility(ViewList.ViewType view)
    {
        // pc or mac - no joystick - no filling - leave it on standard
        if (view == ViewList.ViewType.HelpView)
        {
            gameObject.SetActive(true);
            
            if (IsJoystickConnected)
            {
                pc.SetActive(false);
                xBox.SetActive(true);
                return;
            }

            xBox.SetActive(false);
            pc.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    #endregion

}
