/*
 * Lifts a UI element above the rest of the UI and intercepts its button click. Setup adds or
 * reuses a Canvas with override sorting and a GraphicRaycaster. With overrideButton set, Setup
 * switches off the button's persistent listeners and adds OnClick. OnClick restores those
 * listeners, can invoke the button again so they run, and then passes the GameObject to the
 * callback. Destroy undoes Setup: it removes only the components Setup added, restores the saved
 * canvas sorting and destroys the highlighter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LorviRa.Foundation.Base;

public class ElementHighlighter : MonoBehaviour, Destroyable
{
    private Canvas canvas;
    private GraphicRaycaster raycaster;
    private Button button;

    private Action<GameObject> callbackFunc;
    private bool isButtonOverridden = true;
    private bool shouldCallOverriddenButton = true;


    private bool hadCanvas;
    private bool hadRaycaster;

    private bool originalOverrideSorting;
    private int originalSortingOrder;
    private string originalSortingLayerName;

    public ElementHighlighter()
    {

    }

    public ElementHighlighter Setup(Action<GameObject> callback, bool overrideButton = true, bool shouldCallOverriddenButton = true, int sortingOrder = 100)
    {
        this.callbackFunc = callback;
        this.isButtonOverridden = overrideButton;
        this.shouldCallOverriddenButton = shouldCallOverriddenButton;

        this.canvas = this.TryAdd<Canvas>(base.gameObject, ref this.hadCanvas);

        if (this.hadCanvas)
        {
            this.originalOverrideSorting = this.canvas.overrideSorting;
            this.originalSortingOrder = this.canvas.sortingOrder;
            this.originalSortingLayerName = this.canvas.sortingLayerName;
        }

        this.raycaster = this.TryAdd<GraphicRaycaster>(base.gameObject, ref this.hadRaycaster);

        this.canvas.overrideSorting = true;
        this.canvas.sortingOrder = sortingOrder;

        this.canvas.enabled = false;
        this.canvas.enabled = true;
        
        if (overrideButton)
        {
            this.button = base.GetComponentInChildren<Button>();
            // Only persistent listeners are switched off; runtime listeners added elsewhere stay
            // active and fire alongside OnClick.
            for (var i = 0; i < this.button.onClick.GetPersistentEventCount(); i++)
            {
                this.button.onClick.SetPersistentListenerState(i, UnityEngine.Events.UnityEventCallState.Off);
            }

            this.button.onClick.AddListener(OnClick);
        }
        return this;
    }

    public void OnClick()
    {
        if (this.isButtonOverridden)
        {
            // Listeners are restored before the re-invoke, so Invoke runs the original persistent
            // listeners but not OnClick again.
            ResetButtonListeners();
            if (this.shouldCallOverriddenButton)
            {
                this.button.onClick.Invoke();
            }
        }
        

        this.callbackFunc(base.gameObject);
    }

    private void ResetButtonListeners()
    {
        for (var i = 0; i < this.button.onClick.GetPersistentEventCount(); i++)
        {
            this.button.onClick.SetPersistentListenerState(i, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
        }
        this.button.onClick.RemoveListener(OnClick);
    }

    public T TryAdd<T>(GameObject obj, ref bool hadComp) where T : Component
    {
        var result = obj.GetComponent<T>();
        // hadComp tells the caller whether the component already existed. Setup uses it to decide
        // whether to save the Canvas sorting, and Destroy uses it to decide whether to remove the
        // component.
        hadComp = result != null;
        if (result == null)
        {
            result = obj.AddComponent<T>();
        }

        return result;
    }

    public void Destroy()
    {
        if (this.isButtonOverridden)
        {
            ResetButtonListeners();
        }

        if (!this.hadRaycaster)
        {
            DestroyImmediate(this.raycaster);
        }

        if (!this.hadCanvas)
        {
            DestroyImmediate(this.canvas);
        }
        else
        {
            this.canvas.sortingLayerName = this.originalSortingLayerName;
            this.canvas.overrideSorting = this.originalOverrideSorting;
            this.canvas.sortingOrder = this.originalSortingOrder;
        }

        // This removes the highlighter component only, not the GameObject.
        DestroyImmediate(this);
    }
}
