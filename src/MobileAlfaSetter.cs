/*
 * Sets the sibling CanvasGroup's alpha to mobileAlfa, 0.75 by default, on Awake.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class MobileAlfaSetter : MonoBehaviour {

	[SerializeField] float mobileAlfa = .75f;

	void Awake () {
		GetComponent<CanvasGroup>().alpha = mobileAlfa;
	}
}
