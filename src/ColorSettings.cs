using UnityEngine;

/// <summary>
/// UI colours: cost texts are white when affordable and red when not.
/// </summary>
public static class ColorSettings {

    public static readonly Color ColorWhite = new Color(1f, 1f, 1f, 1f);
    public static readonly Color ColorRed = new Color(0.93f, 0.26f, 0.21f, 1f);
}
