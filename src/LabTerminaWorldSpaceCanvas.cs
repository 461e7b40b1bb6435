/*
 * World-space hover panel for the lab terminal, used while the camera is zoomed in. Hovering or
 * clicking the terminal sprite activates the panel and sets the hint. Update hides the panel once
 * the pointer is over none of the canvas, the container or the action button; otherwise it mirrors
 * the terminal's broken state, repair progress and power state. When the terminal is broken, the
 * button section offers a repair and shows its electro cost, coloured by whether the electro
 * container can pay it. OnWorldSpaceCanvasUpdate refreshes the button, and zooming out hides the
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LabTerminaWorldSpaceCanvas : ASelectableCanvas, ISelectableSprite, ISelectableActionButton, ISelectableCanvas {

	[SerializeField] string hintLanguageKey;
	[SerializeField] GameObject buttonSection;
	[SerializeField] Image actionImage;

	[Space(10)]
	[SerializeField] Sprite repairSprite;
	[SerializeField] Sprite actionCostOk;
	[SerializeField] Sprite actionCostLow;

	[Space(10)]
	[SerializeField] Image actionProgress;
	[SerializeField] Image currentResourcsProgress;
	[SerializeField] Image maxCapacityProgress;

	[Space(10)]
	[SerializeField] TextMeshProUGUI actionCostMesh;
	[SerializeField] TextMeshProUGUI resourcesCountMesh;

	[Space(10)]
	[SerializeField] Image noEnergy;

	[Space]
	[SerializeField] Selectable firstToSelect;

	Canvas canvas;
	LabTerminal labTerminal;
	ElectroResourcesContainer electroContainer;


	public override bool IsBroken {
		get {
			return labTerminal.IsBroken;
		}
	}

	/// <summary>
	/// The terminal and electro container are read from GameManager once here and reused for every
	/// later check.
	/// </summary>
	void Awake() {
		electroContainer = GameManager.ElectroContainer;
		labTerminal = GameManager.LabTerminal;

		// mouseTrigger is the transform of the nearest SpriteSelector above this canvas;
		// EnterContainer moves it on entry.
		mouseTrigger = GetComponentInParent<SpriteSelector>().gameObject.transform;

		gameObject.GetComponent<Canvas>().worldCamera = Camera.main;

		ApplicationEvents.OnWorldSpaceCanvasUpdate += RefreshButton;
		ApplicationEvents.OnZoomOut += HideCanvas;
	}

	void Start() {
		maxCapacityProgress.fillAmount = 0;
		resourcesCountMesh.text = string.Empty;
		
		buttonSection.SetActive(false);
	}

	void OnDestroy() {
		ApplicationEvents.OnZoomOut -= HideCanvas;
		ApplicationEvents.OnWorldSpaceCanvasUpdate -= RefreshButton;
	}

	/// <summary>
	/// Update only runs while the object is active, and it first hides the panel when nothing is
	/// hovered, so the bars below only update during hover.
	/// </summary>
	void Update() {
        if (!mouseOnCanvas && !mouseOnContainer && !mouseOnActionButton) {
            HideCanvas();
            return;
        }

        SetNoPowerNotification(ObjectLightNoPowerSynchro.Instance.powerLightAnimState);

		// currentResourcsProgress acts as a state bar: full when the terminal works, empty when it
		// is broken, and the button section shows only in the broken case.
		if (!labTerminal.IsBroken) {
			buttonSection.SetActive(false);

			currentResourcsProgress.fillAmount = 1;
		} else {
			currentResourcsProgress.fillAmount = 0;
			buttonSection.SetActive(true);
		}

		// repairProgress goes straight into fillAmount, which Unity clamps to 0..1.
		if (labTerminal.isRepairing) {
			actionProgress.fillAmount = labTerminal.repairProgress;
		} else {
			actionProgress.fillAmount = 0;
		}
	}

	/// <summary>
	/// Maps the shared power-light state to a sprite: -1 is transparent, 0 and 1 are the two energy
	/// frames, and any other value keeps the current sprite.
	/// </summary>
	void SetNoPowerNotification(int state)
	{
        switch (state)
		{
            case -1:
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.transparent;
                break;
            case 0:
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.energy0;
                break;
            case 1:
                noEnergy.sprite = ObjectLightNoPowerSynchro.Instance.energy1;
                break;
        }
	}

	void ShowButtonType() {
		if (labTerminal.IsBroken) {
			actionImage.sprite = repairSprite;
			buttonSection.SetActive(true);
		}
	}

	void ISelectableSprite.ElementEnterSprite(bool enter) {
		EnterContainer(enter);
	}

	void ISelectableSprite.ElementClickSprite() {
		EnterContainer(true);
	}

	/// <summary>
	/// Ignored unless zoomed in. Leaving only clears the container flag; the panel closes in Update
	/// once the canvas and button flags are also false.
	/// </summary>
	void EnterContainer(bool enter) {
		if (!GameCamera.Instance.IsZoomIn) {
			return;
		}

		mouseOnContainer = enter;
		if (enter) {
			mouseTrigger.localPosition = new Vector3(0, 0, -0.1f);
			HintPanel.Instance.SetNewHintText(hintLanguageKey);
			ApplicationEvents.OnHintHover(true, GetInstanceID());

			gameObject.SetActive(true);
			AudioManager.Instance.PlayOnce(AudioManager.Instance.game_popupOn);
			// Called after SetActive(true), because RefreshButton starts the cost coroutine only
			// on an active object.
			RefreshButton();
		}
	}

	void ISelectableActionButton.ElementEnterButton(bool enter) {
		mouseOnActionButton = enter;
		ShowActionCost(enter);
	}

	/// <summary>
	/// The cost text is enabled or disabled on every call, but it is only filled in and coloured
	/// when the terminal is broken. For example, 30 electro against a cost of 40 shows the low
	/// sprite and red text.
	/// </summary>
	void ShowActionCost(bool show) {
		if (show) {
			if (labTerminal.IsBroken) {
				HintPanel.Instance.SetRepairHintText();

				if (electroContainer.ResourcesCount >= labTerminal.repairElectroCost) {
					actionImage.sprite = actionCostOk;
					actionCostMesh.color = ColorSettings.ColorWhite;
				} else {
					actionImage.sprite = actionCostLow;
					actionCostMesh.color = ColorSettings.ColorRed;
				}

				actionCostMesh.text = labTerminal.repairElectroCost.ToString();
			}

			actionCostMesh.enabled = true;
		} else {
				// Leaving the button restores the hint that was shown before.
				HintPanel.Instance.SetOldHintText ();

                if (labTerminal.IsBroken) {
					actionImage.sprite = repairSprite;
				}

			actionCostMesh.enabled = false;
		}
	}

	/// <summary>
	/// Presses during a repair already under way get the wrong sound. Otherwise the terminal must
	/// be both broken and affordable to start a repair; any other case also plays the wrong sound.
	/// </summary>
	public void HandleButtonPress() {
		if (labTerminal.isRepairing) {
			AudioManager.Instance.PlayOnce (AudioManager.Instance.ui_buttonWrong);
			return;
		}

		if (labTerminal.IsBroken && electroContainer.ResourcesCount >= labTerminal.repairElectroCost) {
			AudioManager.Instance.PlayOnce (AudioManager.Instance.ui_Click);
			labTerminal.Repair();
		} else {
			Debug.Log("lack of parts");
			AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
		}
	}

	/// <summary>
	/// Resets to the plain repair icon, drops a pending cost display, then shows the cost again one
	/// second later, but only if the panel is active.
	/// </summary>
	void RefreshButton() {
		ShowActionCost(false);
		ShowButtonType();
		// Stopping by name works because the coroutine is started by name, so repeated refreshes
		// leave at most one pending cost display.
		StopCoroutine ("ShowCostRoutine");

		if (gameObject.activeSelf) {
			StartCoroutine ("ShowCostRoutine");
		}
	}

	IEnumerator ShowCostRoutine() {
		yield return new WaitForSeconds(1f);
		
		ShowActionCost(true);
	}

	/// <summary>
	/// While the terminal is broken, firstToSelect gets the EventSystem selection and true is
	/// returned; otherwise the base class decides.
	/// </summary>
	public override bool SetFocus() {
		if (labTerminal.IsBroken) {
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstToSelect.gameObject);
			return true;
		}

		return base.SetFocus();
	}
}
