/*
 * On start, sets the rect's anchored Y to the saved rise percent between minHeigth and maxHeigth;
 * Lerp clamps the percent, so 0.5 gives the midpoint.
 */
using UnityEngine;

public class Monolith : MonoBehaviour {

    RectTransform rect;
    [SerializeField] float maxHeigth;
    [SerializeField] float minHeigth;
    float monolithY;

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        var percent = SaveManager.Instance.SaveData.gameData.Monolith.risePercent;
        monolithY = Mathf.Lerp(minHeigth, maxHeigth, percent);
        rect.anchoredPosition = new Vector3(rect.localPosition.x, monolithY, rect.localPosition.z);
    }


}
