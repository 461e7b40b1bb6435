/*
 * Each frame sets every layer's x to the main camera's x times that layer's speed plus its offset,
 * keeping the layer's own y and z. The three arrays are matched by index.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [SerializeField]
    private Transform[] layers;
    [SerializeField]
    private float[] parallaxSpeed;
    [SerializeField]
    private float[] parallaxLayerOffset;

    private Vector3 cameraPos;
    private Vector3 layerPosition;

    private void Start()
    {
        cameraPos = Vector3.zero;
        layerPosition = Vector3.zero;
    }

    private void Update()
    {
        cameraPos.Set(Camera.main.transform.position.x, cameraPos.y, cameraPos.y);
        for(int i = 0; i < layers.Length; ++i)
        {
            // Example: speed 0.5, offset 2 and camera x 10 give a layer x of 7.
            layerPosition.Set(cameraPos.x * parallaxSpeed[i] + parallaxLayerOffset[i], layers[i].position.y, layers[i].position.z);
            layers[i].position = layerPosition;
        }
    }
}
