/*
 * A pause or exit screen shows itself only when the view-change event names ExitGameView, and
 * hides for any other view. While it is enabled, GameManager.IsPauseMenuActive is true. The
 * singleton looks itself up on first use. Continue and OnShopButtonTapped raise view changes that
 * come back to ChangeVisibility.
 */
using UnityEngine;

public class ExitGameView : MonoBehaviour
{

    #region singleton
    private static ExitGameView s_Instance;
    public static ExitGameView Instance
    {
        get
        {
            if (s_Instance == null)
            {
                // FindObjectOfType skips inactive objects, so a lookup while the view is hidden
                // returns null and is retried on the next access.
                s_Instance = FindObjectOfType<ExitGameView>();
            }
            return s_Instance;
        }
    }
    #endregion

    private void Awake()
    {
        // Subscribed in Awake so the view still hears the event while it is inactive and can turn
        // itself on.
        ApplicationEvents.OnChangeView += ChangeVisibility;
    }

    private void Start()
    {        
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    private void OnEnable()
    {
        GameManager.IsPauseMenuActive = true;
    }

    private void OnDisable()
    {
        GameManager.IsPauseMenuActive = false;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnChangeView -= ChangeVisibility;
    }

    public void Continue()
    {
        ApplicationEvents.OnChangeView(ViewList.ViewType.None);
    }

    public void OnShopButtonTapped()
    {
        ApplicationEvents.OnChangeView(ViewList.ViewType.ShopView);
    }

    private void ChangeVisibility(ViewList.ViewType view)
    {
        // Runs before the visibility branch, on any change to no view while GameSpeed is 0.
        if (view == ViewList.ViewType.None && GameManager.GameSpeed == 0f)
        {
            GameUiView.Instance.PauseGame();
        }

        if (view == ViewList.ViewType.ExitGameView)
        {
            gameObject.SetActive(true);
            // Clears any gameplay selection behind the menu.
            GameplayEntity.ForceDeselectEntity();
            if (GameManager.GameSpeed >= TimeSettings.NormalGameSpeed)
            {
                GameUiView.Instance.PauseGame();
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
