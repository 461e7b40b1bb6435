using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of the sky's clouds: the clouds are this object's children (Cloud components, in local
/// space). From time to time a resting cloud is sent out from the spawn position; every frame the
/// clouds out moves left at their own speed, and a cloud that passes dissapearPosX comes back
/// (Cloud.Position does that) to wait for its next turn.
/// </summary>
public class CloudsPool : MonoBehaviour {

    public float dissapearPosX = -40f;

    [SerializeField] float spawnPosX = 40f;
    [SerializeField] float minSpawnPosY = 4f;
    [SerializeField] float maxSpawnPosY = 8f;
    [SerializeField, Space(10)] float minSpeed = 0.3f;
    [SerializeField] float maxSpeed = 1f;
    [SerializeField] float minScale = 0.6f;
    [SerializeField] float maxScale = 1.2f;
    [SerializeField, Space(10)] float minSpawnDelay = 5f;
    [SerializeField] float maxSpawnDelay = 15f;

    static CloudsPool s_Instance;

    readonly Queue<Cloud> m_Pool = new Queue<Cloud>();
    readonly List<Cloud> m_Moving = new List<Cloud>();
    float m_NextSpawnTime;

    public static CloudsPool Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<CloudsPool>();
            }
            return s_Instance;
        }
    }

    public Vector3 SpawnPosition {
        get { return new Vector3(spawnPosX, Random.Range(minSpawnPosY, maxSpawnPosY), 0f); }
    }

    public Vector3 RandomScale {
        get {
            float scale = Random.Range(minScale, maxScale);
            return new Vector3(scale, scale, 1f);
        }
    }

    void Awake() {
        for (int i = 0; i < transform.childCount; i++) {
            Cloud cloud = transform.GetChild(i).GetComponent<Cloud>();
            cloud.gameObject.SetActive(false);
            m_Pool.Enqueue(cloud);
        }
    }

    void Update() {
        if (Time.time >= m_NextSpawnTime && m_Pool.Count > 0) {
            Spawn();
        }

        // Backwards, because a cloud that passes the line leaves the list through BackToPool.
        for (int i = m_Moving.Count - 1; i >= 0; i--) {
            Cloud cloud = m_Moving[i];
            cloud.Position = cloud.Position + new Vector3(-cloud.Speed * Time.deltaTime, 0f, 0f);
        }
    }

    void Spawn() {
        Cloud cloud = m_Pool.Dequeue();
        cloud.Position = SpawnPosition;
        cloud.gameObject.SetActive(true);
        m_Moving.Add(cloud);
        m_NextSpawnTime = Time.time + Random.Range(minSpawnDelay, maxSpawnDelay);
    }

    public void BackToPool(Cloud cloud) {
        cloud.gameObject.SetActive(false);
        m_Moving.Remove(cloud);
        m_Pool.Enqueue(cloud);
    }

    public float GetRandomSpeed() {
        return Random.Range(minSpeed, maxSpeed);
    }

    public bool GetRandomFlip() {
        return Random.value < 0.5f;
    }
}
