/*
 * Lets the user pick one component of type T under root that passes the selector. Each match is
 * highlighted, and clicking one passes it to onSelect and tears down every highlight through
 * Destroy. When nothing matches, onCancel runs at once. Destroy leaves the state through
 * base.Back, while the public Back override does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorviRa;
using LorviRa.Foundation.Base;

public class ElementSelecter : TelreTro.GameState, Destroyable
{
    private List<Component> elements = new List<Component>();
    private Action onCancel;

    public ElementSelecter()
    {

    }

    public void Setup<T>(GameObject root, Predicate<T> selector, Action<T> onSelect, Action onCancel, bool shouldCallOverriddenButton = false) where T : Component
    {
        this.onCancel = onCancel;

        var result = root.GetComponentsInChildren<T>();

        foreach (var c in result)
        {
            if (selector(c))
            {
                this.elements.Add(c);
            }
        }

        if (elements.Count == 0)
        {
            OnCancel();
            return;
        }

        foreach (var e in this.elements)
        {
            e.gameObject.AddComponent<ElementHighlighter>().Setup((res) =>
            {
                onSelect(res.GetComponent<T>());
                Destroy();
            }, true, shouldCallOverriddenButton, sortingOrder: 100);
            
        }
    }

    public void OnCancel()
    {
        this.onCancel();
        Destroy();
    }

    public void Destroy()
    {
        elements.ForEach(x => x.GetComponent<ElementHighlighter>().Destroy());
        base.Back();
    }

    public override void Back()
    {
    }
}
