/*
 * Hides an Image from Start onward and lets SetActive show or hide it again; HoverImg looks the
 * image up lazily if Awake has not run yet.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// DEBUG!! DEBUG!! DEBUG!!
/// </summary>
public class DisableHooverOnStart : MonoBehaviour {

    private Image m_hoverImg;

    private Image HoverImg
    {
        get
        {
            if(m_hoverImg == null)
            {
                m_hoverImg = GetComponent<Image>();
            }
            return m_hoverImg;
        }
    }

    void Awake () {
        m_hoverImg = GetComponent<Image>();
	}

    void Start()
    {
        HoverImg.enabled = false;
    }

    /// <summary>
    /// Changes only the Image's enabled flag, not the game object's active state.
    /// </summary>
    public void SetActive(bool active)
    {
        if(active)
        {
            HoverImg.enabled = true;
        }
        else
        {
            HoverImg.enabled = false;
        }
    }
}
