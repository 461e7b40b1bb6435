/*
 * Confirmation popup opened through OnKillPopupShow. It stores the target player and titles itself
 * with the localized kill text plus the player's type. Yes hides the popup and kills that player;
 * No only hides it.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

public class KillPopup : MonoBehaviour {

	[SerializeField] TextMeshProUGUI titleMesh;

	Player killTarget;

	void Start() {
		ApplicationEvents.OnKillPopupShow += ShowPopup;
		gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		gameObject.SetActive(false);
	}

	void OnDestroy() {
		ApplicationEvents.OnKillPopupShow -= ShowPopup;
	}

	public void ShowPopup(Player player) {
		gameObject.SetActive(true);
		killTarget = player;

		titleMesh.text = ScriptLocalization.Gui.kill + " " + player.type.ToString();
	}

	public void OnClickYes() {
		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
		gameObject.SetActive(false);
		killTarget.Kill();
	}

	public void OnClickNo() {
		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
		gameObject.SetActive(false);
	}
}
