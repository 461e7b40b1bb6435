/*
 * Shows a cold-shelter warning canvas when the ColdShelter notification is raised or the camera
 * zooms out, but only while average shelter heat is below 0.45. It hides the canvas on zoom-in or
 * when the notification is cleared. Hiding plays the Hide animation and turns the canvas off half
 * a second later; showing first stops that pending coroutine, so a quick re-show is not undone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColdShelterNotification : MonoBehaviour
{
	[SerializeField] GameObject childrenCanvas;
	[SerializeField] Animator Anim;

	float objectPosY = 3.9f;

	void Awake()
	{
		childrenCanvas.GetComponent<Canvas>().sortingOrder = 0;
		
		// Pins the object at height 3.9 and z 0 while keeping its x.
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, objectPosY, 0);

		ApplicationEvents.OnNotification += HandleNotification;
		ApplicationEvents.OnZoomIn += Hide;
		ApplicationEvents.OnZoomOut += Show;
	}

	void OnDestroy()
	{
		ApplicationEvents.OnZoomIn -= Hide;
		ApplicationEvents.OnZoomOut -= Show;
		ApplicationEvents.OnNotification -= HandleNotification;

	}

	void HandleNotification (NotificationManager.Type notification, bool show) {
		Debug.Log("Handle Notification " + notification.ToString());

		if (notification != NotificationManager.Type.ColdShelter) {
			return;
		}

		if (show) {
			Show();
		} else {
			Hide();
		}
	}

	void Show() {
		if (GameManager.AvarageShelterHeat < .45f)
		{
			StopAllCoroutines();
			EnableObject();
			Anim.Play("Show");
		}
    }

    void Hide()
	{
		if (childrenCanvas.gameObject.activeInHierarchy)
		{
			Anim.Play("Hide");
			StartCoroutine("HideChildrenRoutine");
		}
    }

    IEnumerator HideChildrenRoutine()
	{
		yield return new WaitForSeconds(0.5f);
		DisableObject();
    }

    public void DisableObject()
	{
        childrenCanvas.SetActive(false);
    }

    public void EnableObject()
	{
        childrenCanvas.SetActive(true);
    }
}
