/*
 * Destroys its GameObject time seconds after Setup. A click runs the callback and moves the timer
 * to time, so the object is destroyed on the next Update.
 */
using System;
using TelreTro;

public class GearsOfWarPrefab : Base
{    
    private float timer   = 0;
    public float time     = 1.0f;
    private Action callbackFunc;

    public GearsOfWarPrefab()
    {

    }

    public GearsOfWarPrefab Setup(Action callback)
    {
        this.callbackFunc = callback;
        this.timer = 0.0f;
        return this;
    }

    public void OnClick()
    {
        callbackFunc();
        this.timer = this.time;
    }

    private void Update()
    {
        this.timer += UnityEngine.Time.deltaTime;
        if (this.timer >= this.time)
        {
            this.DestroyGameObject(0.0f);
        }
    }
}
