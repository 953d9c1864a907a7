using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorviRa.Utiltiy.Base;

/// <summary>
/// Helpers on objects, strings and Unity components; each can be called as an extension or as
/// MonoEx.X(obj).
/// </summary>
public static class MonoEx
{
    public static T As<T>(this object obj) where T : class
    {
        return obj as T;
    }

    public static bool IsTypeOf<T>(this object obj)
    {
        return obj is T;
    }

    public static bool IsNullOrEmpty(this string s)
    {
        return string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// True when the string has at least minLength characters.
    /// </summary>
    public static bool HasContent(this string s, int minLength = 1)
    {
        return s != null && s.Length > 0 && s.Length >= minLength;
    }

    /// <summary>
    /// The element with the largest key (the first one on a tie), or default when there is none.
    /// </summary>
    public static T FindMax<T, K>(IEnumerable<T> items, Func<T, K> key) where K : IComparable<K>
    {
        return items.MaxElement(key);
    }

    /// <summary>
    /// Instantiates the prefab under parent, or next to the prefab when parent is null, and
    /// returns the clone's component.
    /// </summary>
    public static T Clone<T>(this T prefab, Transform parent = null, bool worldPositionStays = false) where T : Component
    {
        return UnityEngine.Object.Instantiate(prefab, parent != null ? parent : prefab.transform.parent, worldPositionStays);
    }

    /// <summary>
    /// Same as prefab.Clone(parent), written from the parent's side.
    /// </summary>
    public static T Clone<T>(this Transform parent, T prefab) where T : MonoBehaviour
    {
        return prefab.Clone(parent);
    }

    /// <summary>
    /// Destroys the children from index startIndex on (all of them by default); as with Destroy,
    /// they go at the end of the frame.
    /// </summary>
    public static void RemoveChildren(this Transform transform, int startIndex = 0)
    {
        for (int i = transform.childCount - 1; i >= startIndex; i--)
        {
            UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
        }
    }

    public static void SetAnchordWidth(this RectTransform rectTransform, float width)
    {
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
    }

    public static void SetAnchordHeight(this RectTransform rectTransform, float height)
    {
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public static void Scale(this Transform transform, Vector3 scale)
    {
        transform.localScale = scale;
    }

    public static void Scale(this Transform transform, float x, float y, float z)
    {
        transform.localScale = new Vector3(x, y, z);
    }

    public static RectTransform AsRectTransform(this Transform transform)
    {
        return transform as RectTransform;
    }

    public static RectTransform GetRectTransform(this GameObject gameObject)
    {
        return gameObject.transform as RectTransform;
    }

    public static void DestroyNow(this GameObject gameObject)
    {
        UnityEngine.Object.DestroyImmediate(gameObject);
    }

    public static void SetText(this Text label, string text)
    {
        label.text = text;
    }

    /// <summary>
    /// Sets the text and lets it wrap onto more lines instead of running past the label's width.
    /// </summary>
    public static void SetTextAndWrap(this Text label, string text)
    {
        label.horizontalOverflow = HorizontalWrapMode.Wrap;
        label.text = text;
    }

    public static int ToInt(this float value)
    {
        return Mathf.RoundToInt(value);
    }
}
