/*
 * Keeps a set of active notification types fed by the OnNotification event, and plays an on or off
 * sound only when a type actually enters or leaves the set. OnNoPower is forwarded as the NoPower
 * notification. In Start the manager destroys itself when notifications are disabled, and
 * OnDestroy then removes both subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationManager : MonoBehaviour {
    public List<Type> activeNotifications = new List<Type>();

    void Awake() {
        ApplicationEvents.OnNotification += HandleNotification;
        ApplicationEvents.OnNoPower += HandleNoPower;
    }

    void Start() {
        if (!AppConfig.Notifications) {
            Destroy(gameObject);
        }
        activeNotifications.Clear();
    }

    void OnDestroy() {
        ApplicationEvents.OnNotification -= HandleNotification;
        ApplicationEvents.OnNoPower -= HandleNoPower;
    }

    void ShowNotification(Type noti) {
        // A repeated show, or a dismissal of an inactive type, is ignored, so each sound plays
        // once per real change.
        if (activeNotifications.Contains(noti)) return;
        AudioManager.Instance.PlayOnce(AudioManager.Instance.game_notificationON);
        activeNotifications.Add(noti);
    }

    void DismissNotification(Type noti) {
        if (!activeNotifications.Contains(noti)) return;
        AudioManager.Instance.PlayOnce(AudioManager.Instance.game_notificationOFF);
        activeNotifications.Remove(noti);
    }

    void HandleNotification(Type notification, bool show) {
        Debug.Log("Handle Notification " + notification.ToString());
        if (show) {
            ShowNotification(notification);
        } else {
            DismissNotification(notification);
        }
    }

    void HandleNoPower(bool noPower) {
        if (noPower) {
            // Re-raised through the event rather than by calling ShowNotification directly, so
            // every OnNotification listener sees it.
            ApplicationEvents.OnNotification(Type.NoPower, true);
        } else {
            ApplicationEvents.OnNotification(Type.NoPower, false);
        }
    }

    public enum Type {
        NoPower,
        ColdShelter,
        ColdOutside,
        ShipReady,
        PlayerBadCondition
    }
}
