/*
 * Draws a label in the top-right corner with IMGUI showing the smoothed frame time and frames per
 * second, on a blue background built in Start. Update keeps the running average and OnGUI formats
 * it.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    Rect rect;
    GUIStyle style;
    Texture2D tex;

    private void Start()
    {
        int width = Screen.width;
        int height = Screen.height;

        tex = new Texture2D(2, 2);
        Color[] colors = tex.GetPixels();
        for (int i = 0; i < colors.Length; i++)
            colors[i] = Color.blue;
        tex.SetPixels(colors);
        tex.Apply();

        style = new GUIStyle();
        style.normal.background = tex;



        // On a 1920x1080 screen the label starts at x 1728 and is 21 pixels high; the same 2% of
        // the height sets the font size.
        rect = new Rect(width - (int)(width * 0.1f), 0, width, height * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = height * 2 / 100;
        style.normal.textColor = Color.red;
    }

    void Update()
    {
        // An exponential average that moves 10% toward each new frame time. For example, an
        // average of 0.020 and a frame of 0.010 give 0.019. It starts at 0 and climbs over the
        // first frames.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        float ms = deltaTime * 1000.0f;
        // An average of 0.0167 s gives about 60 fps.
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);
        GUI.Label(rect, text, style);
    }
}
