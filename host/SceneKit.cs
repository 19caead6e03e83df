// Helpers that build scene objects in code, as Unity would load them from a scene file: objects
// are made inside an inactive root, linked, then the root is activated so that Awake runs once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneKit
{
    // Holds prefabs: it stays inactive, so they never wake and are never found.
    static GameObject prefabHolder;

    public static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
        return go;
    }

    public static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        var go = Make(name, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static readonly List<GameObject> tops = new List<GameObject>();

    // A root that stays inactive while it is filled; SetActive(true) wakes it.
    public static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // A scene root that wakes with the others in ActivateAll, in the order they were made.
    public static GameObject Top(string name, Vector3 position = default(Vector3))
    {
        var go = Root(name);
        go.transform.position = position;
        tops.Add(go);
        return go;
    }

    public static void ActivateAll()
    {
        foreach (var go in tops) go.SetActive(true);
        tops.Clear();
    }

    public static GameObject Prefab(string name)
    {
        if (prefabHolder == null)
        {
            prefabHolder = new GameObject("Prefabs");
            prefabHolder.SetActive(false);
        }
        return Make(name, prefabHolder.transform);
    }

    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false, int layer = 0)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        go.layer = layer;
        return box;
    }

    public static MeshRenderer Renderer(GameObject go, string material)
    {
        var r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material(material);
        return r;
    }

    public static tk2dTextMesh Text(Transform parent, string name, string text = "")
    {
        var mesh = Add<tk2dTextMesh>(name, parent);
        mesh.text = text;
        return mesh;
    }

    // A tk2d button: an item with its collider, a sprite and a label.
    public static tk2dUIItem Button(Transform parent, string name, string label = null)
    {
        var go = Make(name, parent);
        go.AddComponent<tk2dSprite>();
        var item = go.AddComponent<tk2dUIItem>();
        if (label != null) Text(go.transform, "label", label);
        return item;
    }

    public static Mesh Quad()
    {
        return new Mesh { vertices = new Vector3[4], uv = new Vector2[4], colors = new Color[4] };
    }

    public static AnimationCurve Curve(float start, float end)
    {
        return AnimationCurve.Linear(0, start, 1, end);
    }

    public static Quaternion Yaw(float degrees)
    {
        return Quaternion.Euler(0, degrees, 0);
    }

    public static Texture2D Bitmap(int width, int height, Color color)
    {
        var texture = new Texture2D(width, height);
        var pixels = new Color[width * height];
        for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
        texture.SetPixels(pixels);
        return texture;
    }

}
