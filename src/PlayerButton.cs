/*
 * Button for one player. Clicking it zooms the camera in and moves it to the player's x. OnFeelBad
 * events for that player switch the avatar between a bad-condition animation and Idle.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerButton : MonoBehaviour {
	public Player player;
	SpriteSelector m_ObjectSpriteSelector;

	[SerializeField] Animator masterAnim;
	[SerializeField] Animator avatarAnim;

	SpriteSelector ObjectSpriteSelector {
		get {
			if (m_ObjectSpriteSelector == null) {
				m_ObjectSpriteSelector = player.gameObject.GetComponentInChildren<SpriteSelector>();
			}

			return m_ObjectSpriteSelector;
		}
	}

	void Awake() {
		ApplicationEvents.OnFeelBad += HandlePlayerBadCondition;
	}


	void OnDestroy() {
		ApplicationEvents.OnFeelBad -= HandlePlayerBadCondition;
	}

	void HandlePlayerBadCondition(Player targetPlayer, bool show) {
		if (player == targetPlayer) {
			if (show) {
                AnimatorStateInfo info = masterAnim.GetCurrentAnimatorStateInfo(0);
                // Keeps only the fractional part of the master animator's normalized time (2.3
                // gives 0.3), so the avatar starts in phase with the master.
                float time = info.normalizedTime - Mathf.Floor(info.normalizedTime);

				avatarAnim.Play("badConditionAvatar", -1, time);
			} else {
				avatarAnim.Play("Idle");
			}
		}
	}

	public void MoveCameraToPlayer () {
		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
		GameCamera.Instance.ZoomIn();

		MoveCamera.Instance.MoveToPosition(player.playerPosition.x);
	}
}
