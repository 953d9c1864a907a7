/*
 * Holds a one-shot click callback. OnClick runs it at most once, and disabling the object discards
 * it without calling it.
 */
using System;
using UnityEngine;

public class Untouchable : Base
{
    Action callbackFunc;

    public Untouchable Setup(Action callback)
    {
        callbackFunc = callback;
        return this;
    }
    public void OnClick()
    {
        if (callbackFunc != null) {
            callbackFunc();
            callbackFunc = null;
        }
    }

    private void OnDisable()
    {
        callbackFunc = null;
    }
}
