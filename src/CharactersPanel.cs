/*
 * Shows or hides each player's button in the characters panel; a button stays visible only while
 * its player is alive and its player object is active. A lazily found singleton lets other code
 * call SetPanelObjects again when that changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharactersPanel : MonoBehaviour {
	[Header("Players")]
	[SerializeField] PlayerButton[] playerButton;

	[SerializeField] GameObject charactersContainer;

	static CharactersPanel s_Instance;
	public static CharactersPanel Instance {
		get {
			if (s_Instance == null) {
				s_Instance = GameObject.FindObjectOfType<CharactersPanel>();
			}

			return s_Instance;
		}
	}

	void Start() {
		StartCoroutine ("SetPanelObjectsRoutine");
	}

	IEnumerator SetPanelObjectsRoutine () {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		SetPanelObjects();
    }

    public void SetPanelObjects () {
		for (int i = 0; i < playerButton.Length; i++) {
			// Uses activeSelf, so a player whose parent is inactive still counts as shown.
			if (playerButton[i].player.isDead || !playerButton[i].player.gameObject.activeSelf) {
				playerButton[i].gameObject.SetActive(false);
			} else {
				playerButton[i].gameObject.SetActive(true);
			}
		}
    }
}
