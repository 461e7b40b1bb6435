/*
 * Holds the ViewType enum, which names the main-menu views; None is its first value, 0.
 */
using UnityEngine;
using TMPro;

public class ViewList
{
    public enum ViewType
    {
        None,

        // Main menu 
        MenuRightPanelView,
        MenuNewGameView,
        ExitGameView,
        HelpView,
        ResetProgressView,
        ShopView,
        StoryLockedView,
        PlayForFreeView
    }
}
