using System;

/// <summary>
/// Game-wide event hub. Every event is a plain static delegate field that starts as a no-op, so
/// callers invoke it without a null check and subscribers add and remove handlers with += and -=.
/// </summary>
public static class ApplicationEvents {

    public static Action OnBodyInFridge = delegate { };
    public static Action<ViewList.ViewType> OnChangeView = delegate { };
    public static Action<bool> OnFastForward = delegate { };
    public static Action<Player, bool> OnFeelBad = delegate { };
    public static Action<bool> OnFurnaceNotWorking = delegate { };
    public static Action<bool> OnGamePause = delegate { };
    public static Action OnGamepadInputActivated = delegate { };
    public static Action<bool, int> OnHintHover = delegate { };
    public static Action<Player> OnKillPopupShow = delegate { };
    public static Action OnMouseInputActivated = delegate { };
    public static Action<bool> OnNoPower = delegate { };
    public static Action<NotificationManager.Type, bool> OnNotification = delegate { };
    public static Action<bool> OnPowerplantNotWorking = delegate { };
    public static Action<ProductList.ProductType> OnPurchaseSucceed = delegate { };
    public static Action<ResourceList.ResourceType> OnResourcesBuyPopupShow = delegate { };
    public static Action OnResourcesUIupdate = delegate { };
    public static Action<Player> OnRevivePopupShow = delegate { };
    /// <summary>Raised by SaveManager.SaveGame before writing: every saveable component copies its state into the save data.</summary>
    public static Action OnSave = delegate { };
    public static Action<StoryEvent.Type> OnStoryEvent = delegate { };
    public static Action<bool, bool> OnSunnyWeather = delegate { };
    public static Action OnVideoAdRewardPlayer = delegate { };
    public static Action OnWorldSpaceCanvasUpdate = delegate { };
    public static Action OnZoomIn = delegate { };
    public static Action OnZoomOut = delegate { };
}
