using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, written in code: objects laid out along x, their components, and their
/// serialized fields set by reflection as the engine's loader does.
/// </summary>
public static class SceneKit
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>A new object under parent (or at the root), at x, y of its parent.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    /// <summary>A new object under parent holding one component of type T.</summary>
    public static T Obj<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component
    {
        return Obj(name, parent, x, y, active).AddComponent<T>();
    }

    /// <summary>A new UI object (with a RectTransform) under parent.</summary>
    public static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, 0, 0, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>A new UI object under parent holding one component of type T.</summary>
    public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Ui(name, parent, active).AddComponent<T>();
    }

    /// <summary>A text mesh under parent showing text.</summary>
    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var mesh = Ui<TextMeshProUGUI>(name, parent);
        mesh.text = text;
        return mesh;
    }

    /// <summary>A button (with its image) under parent whose onClick calls action.</summary>
    public static Button Button(string name, Transform parent, UnityAction action)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (action != null)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    /// <summary>
    /// The live object at path: names joined by "/" from a root object (inactive objects too), or
    /// null. Where names repeat, the first object in creation order that has the rest of the path.
    /// </summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        foreach (var root in EngineHost.RootObjects)
        {
            var found = Find(root, names, 0);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static GameObject Find(GameObject go, string[] names, int index)
    {
        if (go == null || go.name != names[index])
        {
            return null;
        }
        if (index == names.Length - 1)
        {
            return go;
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            var found = Find(go.transform.GetChild(i).gameObject, names, index + 1);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>The path of an object: the names from its root down, joined by "/".</summary>
    public static string PathOf(GameObject go)
    {
        var path = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.gameObject.name + "/" + path;
        }
        return path;
    }

    /// <summary>Sets a serialized field (public or private, declared here or on a base class).</summary>
    public static T Set<T>(T target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return target;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// Gives every serialized field of the component that is still empty a blank placeholder: a
    /// sprite, clip, material or texture, or a component of its type on a fresh child object (an
    /// audio source gets a blank clip of 1 s).
    /// Arrays get length entries. Fields that the game follows are set by hand before this.
    /// </summary>
    public static T Fill<T>(T component, int length = 4) where T : Component
    {
        for (var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var info in type.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                bool serialized = info.IsPublic || info.GetCustomAttribute<SerializeField>() != null;
                if (!serialized || info.IsInitOnly || info.IsLiteral)
                {
                    continue;
                }
                var current = info.GetValue(component);
                if (info.FieldType.IsArray)
                {
                    var element = info.FieldType.GetElementType();
                    var array = current as Array;
                    if ((array == null || array.Length == 0) && IsPlaceable(element))
                    {
                        array = Array.CreateInstance(element, length);
                        for (int i = 0; i < length; i++)
                        {
                            array.SetValue(Placeholder(element, component, info.Name + i), i);
                        }
                        info.SetValue(component, array);
                    }
                }
                else if (IsPlaceable(info.FieldType) && (current == null || (current is UnityEngine.Object o && o == null)))
                {
                    info.SetValue(component, Placeholder(info.FieldType, component, info.Name));
                }
            }
        }
        return component;
    }

    static bool IsPlaceable(Type type)
    {
        return typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(UnityEngine.Object)
            && (!typeof(MonoBehaviour).IsAssignableFrom(type) || type.Namespace != null);
    }

    static object Placeholder(Type type, Component owner, string name)
    {
        if (type == typeof(GameObject))
        {
            return Obj(name, owner.transform);
        }
        if (type == typeof(Transform))
        {
            return Obj(name, owner.transform).transform;
        }
        if (type == typeof(AudioSource))
        {
            var source = Obj(name, owner.transform).AddComponent<AudioSource>();
            source.clip = new AudioClip(name, 1f);
            return source;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Obj(name, owner.transform).AddComponent(type);
        }
        if (type == typeof(AudioClip))
        {
            return new AudioClip(name, 1f);
        }
        if (type == typeof(Texture2D))
        {
            return new Texture2D(1, 1);
        }
        var placeholder = (UnityEngine.Object)Activator.CreateInstance(type);
        placeholder.name = name;
        return placeholder;
    }
}
