/*
 * Menu button whose action is picked in the inspector through buttonType. OnButtonClick plays the
 * click sound and then dispatches on that value. Most cases switch the view through
 * ApplicationEvents.OnChangeView; the others start, continue, save, reset or exit through
 * MenuManager, SaveManager, TutorialManager and SceneLoader.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class MobileMenuButton : MonoBehaviour {

	[SerializeField] MenuButtonType buttonType;

	void Awake() {
		Debug.Log("show mobile menu btn");
	}

    public void OnButtonClick() {
		PlayClickSound();

        switch (buttonType) {
            case MenuButtonType.Story:
				Debug.Log("story game saved " + SaveManager.Instance.IsStoryGameSaved());
				// Story is playable once bought or once the best survival result reaches 100. A
				// saved story is continued, an unsaved one opens the new-game view, and a locked
				// story opens the locked view; for example, a best of 99 without a purchase shows
				// the lock.
				if (IAPManager.Instance.IsStoryPurchased() || SaveManager.Instance.LoadBestSurvival() >= 100)
				{
					if (SaveManager.Instance.IsStoryGameSaved())
					{
						MenuManager.Instance.ContinueGame ();
					}
					else
					{
						ApplicationEvents.OnChangeView(ViewList.ViewType.MenuNewGameView);
					}
				} else
				{
					ApplicationEvents.OnChangeView(ViewList.ViewType.StoryLockedView);
				}

				break;
            case MenuButtonType.Survival:
				Debug.Log("Survival game saved " + SaveManager.Instance.IsSurvivalGameSaved());
				// Survival has no lock: it continues a saved run or starts a fresh one.
				if (SaveManager.Instance.IsSurvivalGameSaved())
				{
					MenuManager.Instance.ContinueSurvival ();
				}
				else
				{ 
					MenuManager.Instance.PlaySurvival ();
				}

				break;
            case MenuButtonType.Shop:
				ApplicationEvents.OnChangeView(ViewList.ViewType.ShopView);
				break;
            case MenuButtonType.Options:
				ApplicationEvents.OnChangeView(ViewList.ViewType.MenuRightPanelView);
				break;
            case MenuButtonType.Exit:
				MenuManager.Instance.ExitGame();
				break;

            case MenuButtonType.NewGameMedium:
				MenuManager.Instance.StartNewGame(Difficulty.Level.Medium);
				break;
            case MenuButtonType.NewGameHard:
				MenuManager.Instance.StartNewGame(Difficulty.Level.Hard);
				break;
            case MenuButtonType.NewGameEasy:
				MenuManager.Instance.StartNewGame(Difficulty.Level.Easy);
				break;
			case MenuButtonType.NewGameNo:
				ApplicationEvents.OnChangeView(ViewList.ViewType.HelpView);
				break;

            case MenuButtonType.BackToMenu:
                SceneLoader.Instance.LoadSceneWithFader("MainMenu");
                break;
            // Closes any open view first. In survival mode it also passes the current day to
            // SaveSurvival before SaveAndMenu runs.
            case MenuButtonType.SaveAndBackToMenu:
				ApplicationEvents.OnChangeView(ViewList.ViewType.None);
                if (SaveManager.Instance.SaveData.gameData.survivalMode) {
                    SaveManager.Instance.SaveSurvival(GameManager.Day);
                }
				SaveManager.Instance.SaveAndMenu();
                break;

            case MenuButtonType.CloseView:
				ApplicationEvents.OnChangeView(ViewList.ViewType.None);
				break;
			case MenuButtonType.GameHelp:
				ApplicationEvents.OnChangeView(ViewList.ViewType.HelpView);
				break;
			case MenuButtonType.ResetProgress:
				ApplicationEvents.OnChangeView(ViewList.ViewType.ResetProgressView);
				break;
			case MenuButtonType.ResetProgressYes:
				// Deletes both saves, once with false and once with true, and resets the tutorial
				// before closing the view.
				SaveManager.Instance.DeleteGame(false);
				SaveManager.Instance.DeleteGame(true);
				TutorialManager.ResetTutorial();
				ApplicationEvents.OnChangeView(ViewList.ViewType.None);
				break;

			case MenuButtonType.OpenGameMenu:
				ApplicationEvents.OnChangeView(ViewList.ViewType.ExitGameView);
				break;
        }
    }

    void PlayOnHoverSound()
	{
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_MouseHover);
    }

    void PlayClickSound()
	{
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
    }

    /// <summary>
    /// Unity stores buttonType by its numeric value, so adding or reordering members here changes
    /// which action existing buttons trigger.
    /// </summary>
    enum MenuButtonType
	{
        Story,
        Survival,

        Options,
        Shop,
        Exit,

        NewGameEasy,
        NewGameMedium,
        NewGameHard,
		NewGameNo,

        //PauseMenu
        BackToMenu,
        SaveAndBackToMenu,

        CloseView,
		GameHelp,

		OpenGameMenu,
		ResetProgress,
		ResetProgressYes,
    }
}
