/*
 * In survival mode, swaps the sprite of this object's SpriteRenderer once in Start, then removes
 * this component, leaving the object and renderer in place.
 */
using UnityEngine;

/// <summary>
/// Replaces the sprite of a SpriteRenderer in survival mode
/// </summary>
public class SurvivalSpriteSwap : MonoBehaviour
{
    [SerializeField]
    private Sprite survivalSprite;

    private SpriteRenderer m_MySprite;

    private SpriteRenderer MySprite
    {
        get
        {
            if (m_MySprite == null)
            {
                m_MySprite = GetComponent<SpriteRenderer>();
            }
            return m_MySprite;
        }
        set
        {
            m_MySprite = value;
        }
    }

    private void Awake()
    {
    }

    private void Start()
    {
        if (SaveManager.Instance.SaveData.gameData.survivalMode)
        {
            MySprite.sprite = survivalSprite;
        }

        // Destroys only this component, not the game object.
        Destroy(this);
    }
}
