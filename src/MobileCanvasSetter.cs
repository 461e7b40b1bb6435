/*
 * On Awake, scales this RectTransform uniformly to mobileScale and optionally moves it. It then
 * re-anchors it to the top centre or to a full-width bottom edge; pinTop wins if both are set.
 */
using UnityEngine;

public class MobileCanvasSetter : MonoBehaviour {

	[SerializeField] float mobileScale;
	[SerializeField] bool changePosition;
	[SerializeField] Vector3 mobilePosition;
	[SerializeField] bool pinTop;
	[SerializeField] bool pinBottomWidth;

	RectTransform rect;

	void Awake () {
		rect = GetComponent<RectTransform> ();
		rect.localScale = new Vector3 (mobileScale, mobileScale, 1);

		if (changePosition) {
			rect.anchoredPosition = mobilePosition;
		}

		if (pinTop) {
			rect.anchorMin = new Vector2 (.5f, 1);
			rect.anchorMax = new Vector2 (.5f, 1);
		} else if (pinBottomWidth) {
			rect.anchorMin = new Vector2(0, 0);
			rect.anchorMax = new Vector2(1, 0);
		}
	}
}
