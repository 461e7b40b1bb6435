/*
 * Drives camera panning, zoom, entity focus and time controls from the gamepad each frame. The
 * Menu toggle always runs; everything else stops while mouse input is active or the pause menu is
 * open. Horizontal movement reads a snapping and a non-snapping axis and moves the camera through
 * a lerped velocity. When a push on the snapping axis is released, the camera snaps to the nearest
 * selectable entity on that side. SelectableObjects is re-sorted by x every frame because the snap
 * search depends on that order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GamepadSupport : MonoBehaviour {
    /// <summary>
    /// A stick deflection beyond ±0.75 on UIVertical counts as a zoom or menu command; smaller
    /// tilts are ignored.
    /// </summary>
    const float UIAxisThreshold = .75f;
    [SerializeField]
    private GamepadSettings Settings;

    /// <summary>
    /// True when the previous frame's movement came from the snapping axis. Update reads it before
    /// overwriting it at the end.
    /// </summary>
    bool m_UseSnap = false;

    void Start() {
        ApplicationEvents.OnZoomOut += ForceDeselectEntity;
    }

    void OnDestroy() {
        ApplicationEvents.OnZoomOut -= ForceDeselectEntity;
    }

    void Update() {
        UpdatePauseMenuState();

        if (GamepadCursorController.MouseInput) return;
        if (GameManager.IsPauseMenuActive) return;

        SelectableObjects.SortByXPosition();

        UpdateTimeControllState();

        // Focus and menu selection apply only while zoomed in.
        if (GameCamera.Instance.IsZoomIn) {
            UpdateSelectedEntity();
            UpdateEntityMenuSelection();
        }

        UpdateZoomWithUIAxis();

        float input = 0f;
        bool usedSnap = false;
        float inputX = FilterBounces(GameManager.Input.GetAxis("MoveHorizontal"));
        float inputXRaw = FilterBounces(GameManager.Input.GetAxis("MoveHorizontalNoSnap"));

        // When menu is selected we prevent standard movement
        if (GameplayEntity.CurrentFocus != null && GameplayEntity.CurrentFocus.IsMenuSelected) {
            inputX = 0f;
            inputXRaw = 0f;
        }

        // The larger magnitude wins, and ties, including both axes at zero, go to the non-snapping
        // axis. Example: raw 0.3 against snap 0.8 selects the snap axis and sets usedSnap.
        if (Mathf.Abs(inputXRaw) >= Mathf.Abs(inputX)) {
            usedSnap = false;
            input = inputXRaw;
        } else {
            usedSnap = true;
            input = inputX;
        }

        // The snapping axis value from the previous frame, used to detect the frame the stick is
        // released.
        float lastInputX = FilterBounces(GameManager.Input.GetAxisPrev("MoveHorizontal"));

        ApplyStandardMovement(input);

        // GetButton is true on every frame the button is held, so ForceSnap is requested on each
        // of those frames.
        if (GameManager.Input.GetButton("PreviousObject")) {
            ForceSnap(true);
        } else if (GameManager.Input.GetButton("NextObject")) {
            ForceSnap(false);
        } else {
            if (m_UseSnap) {
                // When user release the joystick, if he was using snap, we move the camera to focus
                CheckAndApplySnap(input, lastInputX);
            }
        }

        m_UseSnap = usedSnap;
    }

    void UpdateZoomWithUIAxis() {
        // Skipped while an entity menu is selected, so vertical input does not zoom then.
        if (GameplayEntity.CurrentFocus != null && GameplayEntity.CurrentFocus.IsMenuSelected) return;

        float input = GameManager.Input.GetAxis("UIVertical");
        if (input < -UIAxisThreshold) {
            if (GameCamera.Instance.IsZoomIn) {
                GameCamera.Instance.ZoomOut();
            }
        } else if (input > UIAxisThreshold) {
            if (!GameCamera.Instance.IsZoomIn) {
                GameCamera.Instance.ZoomIn();
            }
        }
    }

    void UpdateTimeControllState() {
        if (GameManager.Input.GetButtonDown("Pause")) {
            GameUiView.Instance.PauseGame();
        }
        if (GameManager.Input.GetButtonDown("FastForward")) {
            GameUiView.Instance.FastForward();
        }
    }

    void UpdateEntityMenuSelection() {
        if (GameplayEntity.CurrentFocus == null) return;

        if (!GameplayEntity.CurrentFocus.IsMenuSelected) {
            // Pushing up past the threshold opens the focused entity's menu; Cancel closes it.
            bool selectMenu = GameManager.Input.GetAxis("UIVertical") > UIAxisThreshold;
            if (selectMenu) {
                GameplayEntity.CurrentFocus.SelectMenu();
            }
        } else {
            bool deselectMenu = GameManager.Input.GetButton("Cancel");
            if (deselectMenu) {
                GameplayEntity.CurrentFocus.DeselectMenu();
            }
        }
    }

    void UpdatePauseMenuState() {
        // Runs before the mouse and pause checks in Update, so the Menu button works in either
        // input mode and can also close the pause menu.
        if (GameManager.Input.GetButtonDown("Menu")) {
            if (GameManager.IsPauseMenuActive) {
                ApplicationEvents.OnChangeView.Invoke(ViewList.ViewType.None);
            } else {
                ApplicationEvents.OnChangeView.Invoke(ViewList.ViewType.ExitGameView);
            }
        }
    }

    void UpdateSelectedEntity() {
        GameplayEntity newEntity = GetNearbyEntity();

        // On a focus change, the old entity's menu is closed and the old entity is notified before
        // the new one gains focus; CurrentFocus is updated last.
        if (GameplayEntity.CurrentFocus != newEntity) {
            if (GameplayEntity.CurrentFocus != null) {
                if (GameplayEntity.CurrentFocus.IsMenuSelected) {
                    GameplayEntity.CurrentFocus.DeselectMenu();
                }
                GameplayEntity.CurrentFocus.NotifyFocusLost();
            }

            if (newEntity != null) {
                newEntity.NotifyFocusGained();
            }

            GameplayEntity.CurrentFocus = newEntity;
        }
    }

    void ForceDeselectEntity() {
        GameplayEntity.ForceDeselectEntity();
    }

    GameplayEntity GetNearbyEntity() {
        // Only entities within 10 units of the camera on the x axis qualify, and the strict
        // comparison keeps the earlier entity on a tie. Example: entities 9.9 and 10 away give the
        // first one; with none closer than 10 the result is null.
        float nearestDistance = 10f;
        float distance = 0f;
        GameplayEntity focus = null;
        List<GameplayEntity> entities = SelectableObjects.Get();
        for (int i = 0; i < entities.Count; i++) {
            var pos = entities[i].transform.position;
            distance = Mathf.Abs(pos.x - GameCamera.Instance.transform.position.x);
            if (distance < nearestDistance) {
                nearestDistance = distance;
                focus = entities[i];
            }
        }

        return focus;
    }

    float FilterBounces(float input) {
        // Dead zone: magnitudes under 0.05 become 0, so -0.03 reads as 0 while -0.06 passes
        // through unchanged.
        if (Mathf.Abs(input) < .05F) {
            input = 0f;
        }
        return input;
    }
    void CheckAndApplySnap(float input, float lastInput) {
        if (!GameCamera.Instance.IsZoomIn) return;
        if (GameCamera.Instance.IsMovingToFocus) return;
        // Snaps only on the release frame: the current input must be zero and the previous one
        // non-zero, and the previous sign picks the side. Example: last -0.4 and now 0 snaps left.
        if (!Mathf.Approximately(input, 0f)) return;
        if (Mathf.Approximately(lastInput, 0f)) return;

        bool toLeft = lastInput < 0f;
        ForceSnap(toLeft);
    }

    void ForceSnap(bool toLeft) {
        Transform focus = null;

        float currentCamPos = GameCamera.Instance.transform.position.x;
        List<GameplayEntity> entities = SelectableObjects.Get();
        // Relies on the list being sorted ascending by x. Example: with the camera at 5 and
        // entities at 1, 4 and 7, a left snap finds 4 and a right snap finds 7; an entity exactly
        // at 5 is never chosen.
        if (toLeft) {
            for (int i = entities.Count - 1; i >= 0; i--) {
                if (entities[i].transform.position.x < currentCamPos) {
                    focus = entities[i].transform;
                    break;
                }
            }
        } else {
            for (int i = 0; i < entities.Count; i++) {
                if (entities[i].transform.position.x > currentCamPos) {
                    focus = entities[i].transform;
                    break;
                }
            }
        }

        if (focus != null) {
            GameCamera.Instance.MoveToFocus(focus.transform.position.x);
        }
    }

    void ApplyStandardMovement(float input) {
        if (GameCamera.Instance.IsZoomIn) {
            ChangeCameraSpeed(Settings.ZoomInMoveSpeed * input, Settings.ZoomInInertia * Time.deltaTime);
        } else {
            ChangeCameraSpeed(Settings.ZoomOutMoveSpeed * input, Settings.ZoomOutInertia * Time.deltaTime);
        }
    }
    void ChangeCameraSpeed(float targetXSpeed, float inertiaStep) {
        // Mathf.Lerp clamps the step to 0..1. Example: velocity 0, target 10 and step 10 × 0.016 =
        // 0.16 give 1.6 for this frame.
        float speed = Mathf.Lerp(GameCamera.Instance.rb.velocity.x, targetXSpeed, inertiaStep);

        GameCamera.Instance.MoveWithSpeed(speed);
    }
}
