/*
 * Runs the single hint box, whose text comes from I2 Localization. SetNewHintText remembers its
 * key, so SetOldHintText can restore it after the repair or upgrade text has temporarily replaced
 * it. Visibility follows OnHintHover: a show records the sender's ID, and a hide applies only when
 * its ID matches the last shown. OnZoomOut clears the text and hides the panel.
 */
using UnityEngine;

using TMPro;

using I2.Loc;

using Rewired;

public class HintPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textMesh;
    [SerializeField] private GameObject fitPanel;

    private string languageKey;

    /// <summary>
    /// ID of the object whose show request came last; hide requests from any other ID are ignored.
    /// </summary>
    private int objectID;

    private readonly string repairKey = "Gui/fixObject";
    private readonly string upgradeKey = "Gui/upgradeObject";

    private static HintPanel s_Instance;

    /// <summary>
    /// Found with FindObjectOfType on first use and cached; the search runs again if the cached
    /// panel was destroyed.
    /// </summary>
    public static HintPanel Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<HintPanel>();
            }

            return s_Instance;
        }
    }

    void Awake()
    {
        ApplicationEvents.OnHintHover += HandleHint;
        ApplicationEvents.OnZoomOut += Hide;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnHintHover -= HandleHint;
        ApplicationEvents.OnZoomOut -= Hide;
    }

    #region Setter

    public void SetNewHintText(string key)
    {
        if (!string.IsNullOrEmpty(key))
        {
            languageKey = key;
        }
        else
        {
            // A null or empty key is replaced with this placeholder, which appears as literal text
            // when it has no translation.
            languageKey = "missing language key for object";
        }


        SetLanguageKey(languageKey);
    }

    /// <summary>
    /// Re-applies the key stored by SetNewHintText, so the repair or upgrade text from the setters
    /// below does not overwrite it.
    /// </summary>
    public void SetOldHintText()
    {
        SetLanguageKey(languageKey);
    }

    public void SetRepairHintText()
    {
        SetLanguageKey(repairKey);
    }

    public void SetUpgradeHintText()
    {
        SetLanguageKey(upgradeKey);
    }

    #endregion

    /// <summary>
    /// If A shows (ID 1), then B shows (ID 2), A's hide (ID 1) is ignored and B's hint stays up.
    /// </summary>
    private void HandleHint(bool show, int objectID)
    {
        if (show)
        {
            this.objectID = objectID;
            Show();
            
            return;
        }

        if (this.objectID == objectID)
        {
            Hide();
        }
    }

    private void SetLanguageKey(string key)
    {
        // When no translation is found, the key itself is displayed.
        var text = LocalizationManager.GetTranslation(key);
        if (!string.IsNullOrEmpty(text))
        {
            textMesh.text = LocalizationManager.GetTranslation(key);
        }
        else
        {
            textMesh.text = key;
        }
    }

    private void Show()
    {
        fitPanel.SetActive(true);
    }

    private void Hide()
    {
        // The text is cleared as well, so a reused panel never briefly shows the previous hint.
        textMesh.text = string.Empty;
        fitPanel.SetActive(false);
    }
}
