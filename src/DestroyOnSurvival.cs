/*
 * Destroys its own game object at start when the saved game is in survival mode.
 */
using UnityEngine;

public class DestroyOnSurvival : MonoBehaviour {

	void Start ()
	{
		if (SaveManager.Instance.SaveData.gameData.survivalMode)
		{
			Destroy(gameObject);
		}
	}
}
