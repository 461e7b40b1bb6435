/*
 * Runs the world-space pop-up for a grave, which shows the grave's name while the camera is zoomed
 * in. SpriteSelector reports hover and clicks through ISelectableSprite; EnterContainer records
 * the hover in the inherited mouseOnContainer flag, shows the name as a hint, activates the
 * canvas, plays the pop-up sound and refreshes the label. Update hides the canvas once neither the
 * canvas nor the sprite is under the pointer, and OnZoomOut hides it as well.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using EventSystem = UnityEngine.EventSystems.EventSystem;

public class GraveWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite
{
    [SerializeField] private Grave grave;

    [Space(10)] [SerializeField] private TextMeshProUGUI nameMesh;


    private Canvas canvas;
    
    /// <summary>
    /// Graves never report as broken.
    /// </summary>
    public override bool IsBroken
    {
        get { return false; }
    }

    private void Awake()
    {
        // Needs a SpriteSelector on this object or a parent, or Awake throws when reading its
        // gameObject.
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;
        GetComponent<Canvas>().worldCamera = Camera.main;

        // refresh type
        ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;

        // close button from GameCamera zoom out button
        ApplicationEvents.OnZoomOut += HideCanvas;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;

        ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
    }

    private void Update()
    {
        if (!mouseOnCanvas && !mouseOnContainer)
        {
            HideCanvas();
            return;
        }
    }

    #region ISelectableSprite (triggered by SpriteSelector onZoomIn object)

    void ISelectableSprite.ElementEnterSprite(bool enter)
    {
        EnterContainer(enter);
    }

    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer(true);
    }

    private void EnterContainer(bool enter)
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            // When not zoomed in, enter and leave are ignored and mouseOnContainer keeps its
            // value.
            mouseOnContainer = enter;

            if (enter)
            {
                mouseTrigger.localPosition = new Vector3(0, 0, -.1f);

                // show hint
                HintPanel.Instance.SetNewHintText(grave.Name);
                // The instance ID lets HintPanel ignore hide requests from other objects.
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());

                gameObject.SetActive(true);

                AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);

                RefreshButton();
            }
        }
    }

    #endregion

    #region Events

    private void RefreshButton()
    {
        nameMesh.text = grave.Name;
    }

    #endregion
}
