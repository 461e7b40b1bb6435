/*
 * Button handlers for a resource container. MoveToContainer zooms the camera in, moves it to the
 * container's x and selects the container. The three popup handlers raise OnResourcesBuyPopupShow
 * with their resource type, but only while the pause menu is closed.
 */
using UnityEngine;

public class ContainerButton : MonoBehaviour {
	[SerializeField] SpriteSelector objectSpriteSelector;
	
	public void MoveToContainer() {
		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);

		GameCamera.Instance.ZoomIn();
		MoveCamera.Instance.MoveToPosition(objectSpriteSelector.transform.position.x);

		objectSpriteSelector.Select();
	}

	public void OpenPopupForWood () {
		if (!GameManager.IsPauseMenuActive) {
			ApplicationEvents.OnResourcesBuyPopupShow(ResourceList.ResourceType.wood);
			Debug.Log("Open buy resources popup with wood");
		}
	}

	public void OpenPopupForFood () {
		if (!GameManager.IsPauseMenuActive) {
			ApplicationEvents.OnResourcesBuyPopupShow(ResourceList.ResourceType.food);
			Debug.Log("Open buy resources popup with food");
		}
	}

	public void OpenPopupForElectro () {
		if (!GameManager.IsPauseMenuActive) {
			ApplicationEvents.OnResourcesBuyPopupShow(ResourceList.ResourceType.electro);
			Debug.Log("Open buy resources popup with electro-waste");
		}
	}
}
