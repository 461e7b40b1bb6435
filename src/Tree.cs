/*
 * Shows one saved wood stock as a sprite that looks emptier as the count rises, and plays a crack
 * sound when the sprite changes after loading. The count is loaded from save slot containerIndex
 * at start and written back on the save event.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{

    [SerializeField]
    [Range(0, 7)]
    private int containerIndex;

    [SerializeField]
    private bool unlimitedResources;

    [SerializeField]
    private SpriteRenderer containerImage;

    [SerializeField]
    private Sprite[] capacitySprite;

    [SerializeField]
    private int maxCapacity;

    [SerializeField]
    private int m_resourcesCount;
    bool gameLoaded;



    public int ResourcesCount
    {
        get
        {
            return m_resourcesCount;
        }
        set
        {


            // Clamped below to 1 when resources are unlimited, otherwise to 0; there is no upper
            // bound.
            m_resourcesCount = value;
            if (unlimitedResources)
            {
                if (m_resourcesCount < 1)
                {
                    m_resourcesCount = 1;
                }
            }
            else
            {
                if (m_resourcesCount < 0)
                {
                    m_resourcesCount = 0;
                }
            }

            SetSprite(containerImage, capacitySprite[GetSpriteIndex()]);
        }
    }

    void Awake()
    {
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start()
    {
        // A negative saved count keeps the inspector value.
        if (SaveManager.Instance.SaveData.gameData.Tree[containerIndex].count >= 0)
        {
            ResourcesCount = SaveManager.Instance.SaveData.gameData.Tree[containerIndex].count;
        }
        // Set only after the loaded count is applied, so loading never plays the crack sound.
        gameLoaded = true;
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnSave -= HandleSaveData;
    }

    void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.Tree[containerIndex].count = ResourcesCount;
    }

    float GetCapacityProgress()
    {
        return (float)ResourcesCount / maxCapacity;
    }

    int GetSpriteIndex()
    {
        // Maps a full stock to the first sprite and an empty one to the last: 5 sprites, max 10
        // and count 5 give Lerp(4, 0, 0.5) = 2. Lerp clamps, so counts above max still give index
        // 0.
        return Mathf.RoundToInt(Mathf.Lerp(capacitySprite.Length - 1, 0, GetCapacityProgress()));
    }

    private void SetSprite(SpriteRenderer image, Sprite newSprite)
    {
        if (newSprite != image.sprite && gameLoaded)
        {
            AudioManager.Instance.SetPositionAndPlay(
                AudioManager.Instance.game_woodCrack[Random.Range(
                    0,
                    AudioManager.Instance.game_woodCrack.Length
                )],
                transform.position
            );
        }
        image.sprite = newSprite;
    }
}
