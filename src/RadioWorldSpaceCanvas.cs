/*
 * Shows the radio's pop-up world-space canvas while the camera is zoomed in and the pointer is
 * over the radio sprite or the canvas. The pointer callbacks only set two hover flags, and Update
 * hides the canvas once both are false. A zoom-out event hides it at once. The radio never reports
 * as broken.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RadioWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableCanvas {

    [SerializeField] GameObject buttonSection;

    [Space(10)]
    [SerializeField] Image actionProgress;
    [SerializeField] Image currentResourcsProgress;
    [SerializeField] Image maxCapacityProgress;

    [Space(10)]
    [SerializeField] TextMeshProUGUI actionCostMesh;
    [SerializeField] TextMeshProUGUI resourcesCountMesh;

    Canvas canvas;

    public override bool IsBroken
    {
        get
        {
            return false;
        }
    }

    void Awake()
    {
        mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;
        this.GetComponent<Canvas>().worldCamera = Camera.main;
        // Subscribed here and removed in OnDestroy, so a destroyed canvas is not called on
        // zoom-out.
        ApplicationEvents.OnZoomOut += HideCanvas;
    }

    void Start()
    {
        // Nothing in this class changes these values later: the capacity bar is empty, the
        // resource bar is full, there is no count text and no action button.
        maxCapacityProgress.fillAmount = 0.0f;
        currentResourcsProgress.fillAmount = 1.0f;
        resourcesCountMesh.text = string.Empty;
        buttonSection.SetActive( false );
    }

    void OnDestroy()
    {
        ApplicationEvents.OnZoomOut -= HideCanvas;
    }

    void Update()
    {
        if( mouseOnCanvas == false && mouseOnContainer == false )
        {
            HideCanvas();
            return;
        }
    }

    #region ISELECTABLE 
    void ISelectableSprite.ElementEnterSprite( bool enter )
    {
        EnterContainer( enter );
    }

    void ISelectableSprite.ElementClickSprite()
    {
        EnterContainer( true );
    }

    #endregion

    void EnterContainer( bool enter )
    {
        // Pointer events count only while zoomed in. Leaving just clears the flag, and Update does
        // the hiding.
        if( GameCamera.Instance.IsZoomIn )
        {
            mouseOnContainer = enter;

            if( enter == true )
            {
                // This resets x and y to 0 as well, where the other canvases keep them.
                mouseTrigger.localPosition = new Vector3(
                        0,
                        0,
                        -0.1f
                    );

                this.gameObject.SetActive(true);
                AudioManager.Instance.PlayOnce( AudioManager.Instance.game_popupOn );
            }
        }
    }

    void ISelectableCanvas.ElementEnterCanvas( bool enter )
    {
        mouseOnCanvas = enter;
    }
}
