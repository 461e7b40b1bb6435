/*
 * Counts clicks and, once the count passes nine, toggles an FPSDisplay: it spawns the prefab if
 * none exists, otherwise destroys the one it spawned.
 */
using UnityEngine;

public class AddFPSCounter : MonoBehaviour {
	int clickCount;
	[SerializeField] GameObject fpsPrefab;
	GameObject fpsObject;

	public void AddClick() {
		clickCount++;
		if (clickCount > 9) {
			DebugShowFPS();
		}
	}

	public void DebugShowFPS() {
		if (GameObject.FindObjectOfType<FPSDisplay>() == null) {
			fpsObject = Instantiate(fpsPrefab, Vector3.zero, Quaternion.identity);
			// Restarting at 5 means five more clicks reach 10 and toggle the display off.
			clickCount = 5;
		} else {
			Destroy(fpsObject);
			clickCount = 0;
		}
	}
}
