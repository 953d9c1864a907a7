/*
 * A popup that reparents the given UI elements under itself so they show above its dark overlay.
 * When closed, it returns each element to its recorded parent. OnDone reports false to the
 * callback, while Back reports true.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TelreTro;


public class Popup_DarkMask : GameState
{
    List<RectTransform> originalObjects;
    List<RectTransform> originalParents;
    Action<bool> callbackFunc;
    public bool IsCanceled = true;

    public Popup_DarkMask Setup(List<RectTransform> objects, Action<bool> callback)
    {
        callbackFunc = callback;
        IsCanceled = true;

        if (objects!=null)
        {
            originalObjects = objects;
            // Parents are recorded in the same order as objects, so index i restores
            // originalObjects[i].
            originalParents = new List<RectTransform>();
            foreach (var item in objects)
            {
                originalParents.Add(item.parent.AsRectTransform());
                item.SetParent(rectTransform);
            }
        }

        return this;
    }


    public void OnDone()
    {
        // This calls GameState.Back directly, not the override below, so the callback receives
        // false rather than true.
        base.Back();

        if (originalObjects != null) {
            for (int i = 0; i < originalObjects.Count; i++) {
                originalObjects[i].SetParent(originalParents[i]);
            }
        }

        callbackFunc(false);
    }


    public override void Back()
    {
        base.Back();
        if (originalObjects != null) {
            for (int i = 0; i < originalObjects.Count; i++) {
                originalObjects[i].SetParent(originalParents[i]);
            }
        }
        callbackFunc(true);
    }
}
