/*
 * Start hooks ShowPopup to ApplicationEvents.OnRevivePopupShow and hides the popup; ShowPopup
 * remembers the colonist for OnClickYes, and both buttons close the popup.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

/// <summary>
/// Asks whether to revive a dead colonist, shown through OnRevivePopupShow. Yes spends
/// PlayerWorldSpaceCanvas.REVIVE_COST diamonds; without enough of them the purchase is refused.
/// </summary>
public class RevivePopup : MonoBehaviour {

	[SerializeField] TextMeshProUGUI titleMesh;

	Player reviveTarget;

	void Start() {
		ApplicationEvents.OnRevivePopupShow += ShowPopup;
		// Places the popup at its anchor point before it is hidden.
		gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		gameObject.SetActive(false);
	}

	void OnDestroy() {
		ApplicationEvents.OnRevivePopupShow -= ShowPopup;
	}

	public void ShowPopup(Player player) {
		gameObject.SetActive(true);
		// A second ShowPopup before an answer replaces the target, so Yes revives the latest
		// colonist.
		reviveTarget = player;

		titleMesh.text = ScriptLocalization.Menu.purchaseRevive + " " + player.type.ToString();
	}

	public void OnClickYes() {
		// The popup closes before the diamond check, so a refused purchase also closes it.
		gameObject.SetActive(false);
		if (IAPManager.Instance.diamondsNumber < PlayerWorldSpaceCanvas.REVIVE_COST) {
			AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_buttonWrong);
			return;
		}
		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
		IAPManager.Instance.diamondsNumber -= PlayerWorldSpaceCanvas.REVIVE_COST;
		reviveTarget.Revive();
	}

	public void OnClickNo() {
		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
		gameObject.SetActive(false);
	}
}
