/*
 * Lets scripts read and change transforms with plain numbers instead of building vectors. Every
 * GameObject overload passes go.transform to the Component overload, so all logic lives in the
 * Component versions. A null or destroyed argument throws as soon as .transform is read.
 * RectTransform helpers quietly do nothing, or return zero, for objects outside the UI.
 */
using System;
using UnityEngine;

/// <summary>
/// Transform helpers for Lua: each takes a component or a game object and plain numbers, so scripts
/// move, turn and look up objects without building vectors. Getters give the values back as vectors.
/// </summary>
public static class TransformUtil
{
    /// <summary>
    /// Counts direct children only, not deeper descendants.
    /// </summary>
    public static int GetChildCount(Component c) { return c.transform.childCount; }
    public static int GetChildCount(GameObject go) { return GetChildCount(go.transform); }

    /// <summary>The child at the index, or null when the index is out of range.</summary>
    public static Transform GetChild(Component c, int index)
    {
        Transform t = c.transform;
        // An index out of range gives null instead of the exception Transform.GetChild would
        // throw, so scripts can loop without a range check.
        return index >= 0 && index < t.childCount ? t.GetChild(index) : null;
    }
    public static Transform GetChild(GameObject go, int index) { return GetChild(go.transform, index); }

    /// <summary>
    /// Sets the world position; SetLocalPosition below sets the position relative to the parent.
    /// </summary>
    public static void SetPosition(Component c, float x, float y, float z) { c.transform.position = new Vector3(x, y, z); }
    public static void SetPosition(GameObject go, float x, float y, float z) { SetPosition(go.transform, x, y, z); }
    public static Vector3 GetPosition(Component c) { return c.transform.position; }
    public static Vector3 GetPosition(GameObject go) { return GetPosition(go.transform); }

    public static void SetLocalPosition(Component c, float x, float y, float z) { c.transform.localPosition = new Vector3(x, y, z); }
    public static void SetLocalPosition(GameObject go, float x, float y, float z) { SetLocalPosition(go.transform, x, y, z); }
    public static Vector3 GetLocalPosition(Component c) { return c.transform.localPosition; }
    public static Vector3 GetLocalPosition(GameObject go) { return GetLocalPosition(go.transform); }

    /// <summary>
    /// The four numbers are quaternion components x, y, z and w, not angles; use SetEulerAngles to
    /// turn by degrees.
    /// </summary>
    public static void SetRotation(Component c, float x, float y, float z, float w) { c.transform.rotation = new Quaternion(x, y, z, w); }
    public static void SetRotation(GameObject go, float x, float y, float z, float w) { SetRotation(go.transform, x, y, z, w); }
    public static Quaternion GetRotation(Component c) { return c.transform.rotation; }
    public static Quaternion GetRotation(GameObject go) { return GetRotation(go.transform); }

    public static void SetLocalRotation(Component c, float x, float y, float z, float w) { c.transform.localRotation = new Quaternion(x, y, z, w); }
    public static void SetLocalRotation(GameObject go, float x, float y, float z, float w) { SetLocalRotation(go.transform, x, y, z, w); }
    public static Quaternion GetLocalRotation(Component c) { return c.transform.localRotation; }
    public static Quaternion GetLocalRotation(GameObject go) { return GetLocalRotation(go.transform); }

    /// <summary>
    /// Angles are in degrees. Reading them back gives values Unity derives from the rotation, so
    /// setting (0, -90, 0) reads back as (0, 270, 0).
    /// </summary>
    public static void SetEulerAngles(Component c, float x, float y, float z) { c.transform.eulerAngles = new Vector3(x, y, z); }
    public static void SetEulerAngles(GameObject go, float x, float y, float z) { SetEulerAngles(go.transform, x, y, z); }
    public static Vector3 GetEulerAngles(Component c) { return c.transform.eulerAngles; }
    public static Vector3 GetEulerAngles(GameObject go) { return GetEulerAngles(go.transform); }

    public static void SetLocalEulerAngles(Component c, float x, float y, float z) { c.transform.localEulerAngles = new Vector3(x, y, z); }
    public static void SetLocalEulerAngles(GameObject go, float x, float y, float z) { SetLocalEulerAngles(go.transform, x, y, z); }
    public static Vector3 GetLocalEulerAngles(Component c) { return c.transform.localEulerAngles; }
    public static Vector3 GetLocalEulerAngles(GameObject go) { return GetLocalEulerAngles(go.transform); }

    /// <summary>
    /// Only local scale can be set, because a transform has no settable world scale.
    /// </summary>
    public static void SetLocalScale(Component c, float x, float y, float z) { c.transform.localScale = new Vector3(x, y, z); }
    public static void SetLocalScale(GameObject go, float x, float y, float z) { SetLocalScale(go.transform, x, y, z); }
    public static Vector3 GetLocalScale(Component c) { return c.transform.localScale; }
    public static Vector3 GetLocalScale(GameObject go) { return GetLocalScale(go.transform); }

    /// <summary>
    /// Setting forward turns the whole object so its z axis points along the given direction. Its
    /// other axes follow, so up and right change too.
    /// </summary>
    public static void SetForward(Component c, float x, float y, float z) { c.transform.forward = new Vector3(x, y, z); }
    public static void SetForward(GameObject go, float x, float y, float z) { SetForward(go.transform, x, y, z); }
    public static Vector3 GetForward(Component c) { return c.transform.forward; }
    public static Vector3 GetForward(GameObject go) { return GetForward(go.transform); }

    public static void SetUp(Component c, float x, float y, float z) { c.transform.up = new Vector3(x, y, z); }
    public static void SetUp(GameObject go, float x, float y, float z) { SetUp(go.transform, x, y, z); }
    public static Vector3 GetUp(Component c) { return c.transform.up; }
    public static Vector3 GetUp(GameObject go) { return GetUp(go.transform); }

    public static void SetRight(Component c, float x, float y, float z) { c.transform.right = new Vector3(x, y, z); }
    public static void SetRight(GameObject go, float x, float y, float z) { SetRight(go.transform, x, y, z); }
    public static Vector3 GetRight(Component c) { return c.transform.right; }
    public static Vector3 GetRight(GameObject go) { return GetRight(go.transform); }

    /// <summary>Puts the object under the parent (none when null), keeping its world place.</summary>
    public static void SetParent(GameObject go, GameObject parent)
    {
        // The world place is kept, so local position, rotation and scale are recomputed under the
        // new parent.
        SetParent(go, parent, true);
    }

    /// <summary>
    /// Passing false keeps the local values instead, so the object moves with its new parent; UI
    /// elements are usually parented this way.
    /// </summary>
    public static void SetParent(GameObject go, GameObject parent, bool worldPositionStays)
    {
        go.transform.SetParent(parent == null ? null : parent.transform, worldPositionStays);
    }

    public static Transform GetParent(Component c) { return c.transform.parent; }
    public static Transform GetParent(GameObject go) { return GetParent(go.transform); }

    /// <summary>The descendant at the path ("a/b"), or null.</summary>
    public static GameObject Find(Component c, string path)
    {
        // The path is relative to this object and split at "/". Transform.Find also finds inactive
        // children, and an empty match gives null rather than an exception.
        Transform t = c.transform.Find(path);
        return t == null ? null : t.gameObject;
    }
    public static GameObject Find(GameObject go, string path) { return Find(go.transform, path); }

    /// <summary>
    /// Angles are in degrees and turn the object about its own local axes.
    /// </summary>
    public static void Rotate(Component c, float x, float y, float z) { c.transform.Rotate(x, y, z); }
    public static void Rotate(GameObject go, float x, float y, float z) { Rotate(go.transform, x, y, z); }

    /// <summary>
    /// TransformPoint maps a local point to world space, including position, rotation and scale.
    /// InverseTransformDirection applies only the rotation, and InverseTransformPoint undoes the
    /// full mapping.
    /// </summary>
    public static Vector3 TransformPoint(Component c, float x, float y, float z) { return c.transform.TransformPoint(new Vector3(x, y, z)); }
    public static Vector3 TransformPoint(GameObject go, float x, float y, float z) { return TransformPoint(go.transform, x, y, z); }
    public static Vector3 InverseTransformDirection(Component c, float x, float y, float z) { return c.transform.InverseTransformDirection(new Vector3(x, y, z)); }
    public static Vector3 InverseTransformDirection(GameObject go, float x, float y, float z) { return InverseTransformDirection(go.transform, x, y, z); }
    public static Vector3 InverseTransformPoint(Component c, float x, float y, float z) { return c.transform.InverseTransformPoint(new Vector3(x, y, z)); }
    public static Vector3 InverseTransformPoint(GameObject go, float x, float y, float z) { return InverseTransformPoint(go.transform, x, y, z); }

    /// <summary>The object's RectTransform, or null for an object outside the UI.</summary>
    public static RectTransform GetRectTransform(Component c) { return c.transform as RectTransform; }
    public static RectTransform GetRectTransform(GameObject go) { return GetRectTransform(go.transform); }

    /// <summary>
    /// A non-UI object and a UI object of zero size both give Vector2.zero.
    /// </summary>
    public static Vector2 GetRectSize(Component c)
    {
        RectTransform rt = GetRectTransform(c);
        return rt == null ? Vector2.zero : rt.rect.size;
    }
    public static Vector2 GetRectSize(GameObject go) { return GetRectSize(go.transform); }

    public static Vector2 GetRectPosition(Component c)
    {
        RectTransform rt = GetRectTransform(c);
        // The rect's x and y are its lower-left corner relative to the pivot. For example, a 100
        // by 50 rect with the pivot at its centre gives (-50, -25).
        return rt == null ? Vector2.zero : new Vector2(rt.rect.x, rt.rect.y);
    }
    public static Vector2 GetRectPosition(GameObject go) { return GetRectPosition(go.transform); }

    public static void SetPivot(Component c, float x, float y)
    {
        RectTransform rt = GetRectTransform(c);
        // Objects without a RectTransform are left alone without an error.
        if (rt != null) rt.pivot = new Vector2(x, y);
    }
    public static void SetPivot(GameObject go, float x, float y) { SetPivot(go.transform, x, y); }

    public static Vector2 GetPivot(Component c)
    {
        RectTransform rt = GetRectTransform(c);
        return rt == null ? Vector2.zero : rt.pivot;
    }
    public static Vector2 GetPivot(GameObject go) { return GetPivot(go.transform); }

    public static void SetAnchoredPosition(Component c, float x, float y)
    {
        RectTransform rt = GetRectTransform(c);
        // The anchored position is where the pivot sits relative to the anchors.
        if (rt != null) rt.anchoredPosition = new Vector2(x, y);
    }
    public static void SetAnchoredPosition(GameObject go, float x, float y) { SetAnchoredPosition(go.transform, x, y); }

    public static Vector2 GetAnchoredPosition(Component c)
    {
        RectTransform rt = GetRectTransform(c);
        return rt == null ? Vector2.zero : rt.anchoredPosition;
    }
    public static Vector2 GetAnchoredPosition(GameObject go) { return GetAnchoredPosition(go.transform); }

    /// <summary>The component on the descendant at the path (the object itself for an empty path), or null.</summary>
    public static Component GetComponentInChild(Component c, string node, Type type)
    {
        // A null or empty node means the object itself, so the same call serves both cases.
        Transform t = string.IsNullOrEmpty(node) ? c.transform : c.transform.Find(node);
        return t == null ? null : t.GetComponent(type);
    }
    public static Component GetComponentInChild(Component c, string node, string compName)
    {
        Transform t = string.IsNullOrEmpty(node) ? c.transform : c.transform.Find(node);
        // This overload looks the component up by its type name.
        return t == null ? null : t.GetComponent(compName);
    }
    public static Component GetComponentInChild(GameObject go, string node, Type type) { return GetComponentInChild(go.transform, node, type); }
    public static Component GetComponentInChild(GameObject go, string node, string compName) { return GetComponentInChild(go.transform, node, compName); }

    /// <summary>The first such component on the object or one of its parents, or null.</summary>
    public static Component GetComponentInParent(Component c, Type type)
    {
        // The walk starts at the object itself and climbs to the root, so the nearest match wins.
        // If both the parent and the grandparent carry the type, the parent's is returned.
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            Component found = t.GetComponent(type);
            if (found != null) return found;
        }
        return null;
    }
    public static Component GetComponentInParent(Component c, string compName)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            Component found = t.GetComponent(compName);
            if (found != null) return found;
        }
        return null;
    }
    public static Component GetComponentInParent(GameObject go, Type type) { return GetComponentInParent(go.transform, type); }
    public static Component GetComponentInParent(GameObject go, string compName) { return GetComponentInParent(go.transform, compName); }

    /// <summary>
    /// The index orders the object among its siblings; in a UI canvas, later siblings are drawn
    /// over earlier ones.
    /// </summary>
    public static void SetSiblingIndex(Component c, int index) { c.transform.SetSiblingIndex(index); }
    public static void SetSiblingIndex(GameObject go, int index) { SetSiblingIndex(go.transform, index); }
    public static void SetAsFirstSibling(Component c) { c.transform.SetAsFirstSibling(); }
    public static void SetAsFirstSibling(GameObject go) { SetAsFirstSibling(go.transform); }
    public static void SetAsLastSibling(Component c) { c.transform.SetAsLastSibling(); }
    public static void SetAsLastSibling(GameObject go) { SetAsLastSibling(go.transform); }
    public static int GetSiblingIndex(Component c) { return c.transform.GetSiblingIndex(); }
    public static int GetSiblingIndex(GameObject go) { return GetSiblingIndex(go.transform); }

    /// <summary>
    /// Only the object itself is checked, not its children or parents.
    /// </summary>
    public static bool HasComponent(Component c, Type type) { return c.GetComponent(type) != null; }
    public static bool HasComponent(Component c, string compName) { return c.GetComponent(compName) != null; }
    public static bool HasComponent(GameObject go, Type type) { return HasComponent(go.transform, type); }
    public static bool HasComponent(GameObject go, string compName) { return HasComponent(go.transform, compName); }
}
