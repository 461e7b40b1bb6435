/*
 * Shows one saved waste stock as a sprite chosen by how full it is. The count is loaded from save
 * slot containerIndex at start and written back on the save event.
 */
using UnityEngine;

public class Wastes : MonoBehaviour
{

    [SerializeField]
    [Range(0, 5)]
    private int containerIndex;

    [SerializeField]
    private bool unlimitedResources;

    [SerializeField]
    private bool increaseCapacityOnNormal;

    [SerializeField]
    private SpriteRenderer containerImage;

    [SerializeField]
    private Sprite[] capacitySprite;

    [SerializeField]
    private int maxCapacity;

    [SerializeField]
    private int m_resourcesCount;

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
        if(increaseCapacityOnNormal)
        {
            // Runs in Awake, before Start applies the saved count, so a valid saved count replaces
            // this full default.
            maxCapacity = (int)(maxCapacity*2f);
            m_resourcesCount = maxCapacity;
        }
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start()
    {
        // A negative saved count keeps the current value, which is the doubled full stock when
        // capacity is increased.
        if (SaveManager.Instance.SaveData.gameData.Wastes[containerIndex].count >= 0)
        {
            ResourcesCount = SaveManager.Instance.SaveData.gameData.Wastes[containerIndex].count;
        }


    }

    private void OnDestroy()
    {
        ApplicationEvents.OnSave -= HandleSaveData;
    }

    void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.Wastes[containerIndex].count = ResourcesCount;
    }

    float GetCapacityProgress()
    {
        return (float)ResourcesCount / maxCapacity;
    }

    int GetSpriteIndex()
    {
        // Index rises with fill: 4 sprites, max 20 and count 10 give Lerp(0, 3, 0.5) = 1.5, which
        // RoundToInt turns into 2.
        return Mathf.RoundToInt(Mathf.Lerp(0, capacitySprite.Length - 1, GetCapacityProgress()));
    }

    private void SetSprite(SpriteRenderer image, Sprite newSprite)
    {
        image.sprite = newSprite;
    }
}
