/*
 * Moves a pooled cloud sprite: setting Position past the pool's disappear X puts it back at the
 * spawn point and returns it to CloudsPool, otherwise the position is applied. Start draws a
 * random speed, scale and flip from the pool.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    SpriteRenderer m_renderer;
    float m_posX;
    float m_speed;
    Vector3 m_pos;
    Vector3 m_scale;

    /// <summary>
    /// Finds the SpriteRenderer on first use and caches it.
    /// </summary>
    private SpriteRenderer SprRenderer
    {
        get
        {
            if (m_renderer == null)
            {
                m_renderer = GetComponent<SpriteRenderer>();
            }
            return m_renderer;
        }
    }

    public float PosX
    {
        get
        {
            return transform.localPosition.x;
        }
    }

    public float Speed
    {
        get
        {
            return m_speed;
        }
        set
        {
            m_speed = value;
        }
    }

    public Vector3 Position
    {
        get
        {
            return gameObject.transform.localPosition;
        }
        set
        {
            // Only X is tested, and only values strictly below the disappear X recycle the cloud.
            if (value.x < CloudsPool.Instance.dissapearPosX)
            {
                gameObject.transform.localPosition = CloudsPool.Instance.SpawnPosition;
                CloudsPool.Instance.BackToPool(this);
            }
            else
            {
                gameObject.transform.localPosition = value;
            }
        }
    }

    public Vector3 Scale
    {
        set
        {
            transform.localScale = value;
        }
    }

    public bool Flip
    {
        get { return SprRenderer.flipX; }
        set { SprRenderer.flipX = value; }
    }

    /// <summary>
    /// Start runs once per object, so these are drawn on first activation only; nothing here
    /// redraws them when the cloud is reused.
    /// </summary>
    void Start()
    {
        Speed = CloudsPool.Instance.GetRandomSpeed();
        Scale = CloudsPool.Instance.RandomScale;
        Flip = CloudsPool.Instance.GetRandomFlip();
    }
}
