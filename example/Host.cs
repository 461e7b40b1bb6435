using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Lean.Touch;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of the game loop: loads a scene, runs frames of a fixed step and delivers what a
/// user does (pointer clicks, hovers and drags, pinches, gamepad buttons). Program and the tests
/// drive the game through it. A refused action is reported on the console and returns false.
/// </summary>
public static class Host
{
    /// <summary>Seconds of one frame.</summary>
    public const float Step = 1f / 30f;

    /// <summary>Runs one frame.</summary>
    public static void Frame()
    {
        EngineHost.RunFrame(Step);
    }

    /// <summary>Loads the scene now, then runs one frame.</summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frame();
    }

    /// <summary>Runs frames for that many seconds of game loop (at least one), or until the game asks to quit.</summary>
    public static void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Ceiling(seconds / Step - 0.001f));
        for (int i = 0; i < frames && !Application.QuitRequested; i++)
        {
            Frame();
        }
    }

    /// <summary>Clicks the object at path as a pointer would, then runs a frame.</summary>
    public static bool Click(string path)
    {
        return Deliver<IPointerClickHandler>(path, "click", h => h.OnPointerClick(Pointer()));
    }

    /// <summary>Moves the pointer onto (on) or off the object at path, then runs a frame.</summary>
    public static bool Hover(string path, bool on)
    {
        if (on)
        {
            return Deliver<IPointerEnterHandler>(path, "hover", h => h.OnPointerEnter(Pointer()));
        }
        return Deliver<IPointerExitHandler>(path, "hover", h => h.OnPointerExit(Pointer()));
    }

    /// <summary>Holds a gamepad action down for one frame, then releases it for the next.</summary>
    public static void Press(string action)
    {
        ReInput.SetButton(action, true);
        Frame();
        ReInput.SetButton(action, false);
        Frame();
    }

    /// <summary>
    /// Presses the pointer at from (screen pixels), moves it to to over that many frames and lets
    /// go, then runs a frame; from equal to to with no frames is a tap.
    /// </summary>
    public static void Drag(Vector3 from, Vector3 to, int frames = 10)
    {
        Input.SetMousePosition(from);
        Input.SetMouseButton(0, true);
        Frame();
        for (int i = 1; i <= frames; i++)
        {
            Input.SetMousePosition(Vector3.Lerp(from, to, i / (float)frames));
            Frame();
        }
        Input.SetMouseButton(0, false);
        Frame();
    }

    /// <summary>Two fingers pinch by scale (below 1 closer, above 1 apart), then a frame runs.</summary>
    public static void Pinch(float scale)
    {
        LeanTouch.Pinch(scale);
        Frame();
    }

    /// <summary>
    /// What is shown now: the scene, the views on screen (each active object with a Canvas: the HUD,
    /// views, popups, notifications, dialog, world-space popups) and every non-empty text of an
    /// active object, one line each with its path (rich-text tags left out), then the GUI labels
    /// drawn this frame.
    /// </summary>
    public static string Screen()
    {
        var views = new List<string>();
        var texts = new StringBuilder();
        foreach (var root in EngineHost.RootObjects)
        {
            Collect(root, views, texts);
        }
        var screen = new StringBuilder();
        screen.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        screen.AppendLine("shown: " + string.Join(", ", views));
        screen.Append(texts);
        foreach (var label in GUI.Labels)
        {
            screen.AppendLine("  gui: " + label);
        }
        return screen.ToString();
    }

    static void Collect(GameObject go, List<string> views, StringBuilder texts)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        var canvas = go.GetComponent<Canvas>();
        if (canvas != null && canvas.enabled)
        {
            views.Add(SceneKit.PathOf(go));
        }
        var mesh = go.GetComponent<TextMeshProUGUI>();
        if (mesh != null && mesh.enabled && !string.IsNullOrEmpty(mesh.text))
        {
            texts.AppendLine("  " + SceneKit.PathOf(go) + ": " + Regex.Replace(mesh.text, "<[^>]*>", ""));
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Collect(go.transform.GetChild(i).gameObject, views, texts);
        }
    }

    static PointerEventData Pointer()
    {
        return new PointerEventData(EventSystem.current);
    }

    /// <summary>Calls the handlers of type T on the enabled components of the object at path.</summary>
    static bool Deliver<T>(string path, string what, Action<T> call) where T : class
    {
        var go = SceneKit.Find(path);
        if (go == null)
        {
            Console.WriteLine("refused " + what + ": no object at " + path);
            Frame();
            return false;
        }
        if (!go.activeInHierarchy)
        {
            Console.WriteLine("refused " + what + ": " + path + " is not active");
            Frame();
            return false;
        }
        var handlers = new List<T>();
        foreach (var handler in go.GetComponentsInChildren<T>())
        {
            var component = handler as Component;
            var behaviour = component as Behaviour;
            if (component.gameObject == go && (behaviour == null || behaviour.enabled))
            {
                handlers.Add(handler);
            }
        }
        if (handlers.Count == 0)
        {
            Console.WriteLine("refused " + what + ": " + path + " takes no " + what);
            Frame();
            return false;
        }
        foreach (var handler in handlers)
        {
            try
            {
                call(handler);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        Frame();
        return true;
    }
}
