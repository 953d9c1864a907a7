/*
 * Plays a three-phase popup animation as a coroutine, then destroys the object and runs the
 * callback. Each phase sets the lerp start, end and speed fields and raises the activate flags.
 * Update advances the timers, applies the lerps and clears each flag when its timer passes its
 * total, and the coroutine waits for that. The popup moves to the anchored origin while shrinking
 * to half scale, grows slowly to 0.6 while the Spine effect shows, then moves to destination.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using TelreTro;
using LorviRa;

public class NewMegaRecipePopup : Base
{
    [Space(10)]

    public bool activateScale;
    public float scaleTimer;
    public float scaleTotalTime;
    public float scaleSpeed;

    public bool activateMove;
    public float moveTimer;
    public float moveTotalTime;
    public float moveSpeed;

    public Vector2 initScale = new Vector2(1, 1);
    public Vector2 finalScale = new Vector2(1, 1);

    public Vector2 initPosition = new Vector2(1, 1);
    public Vector2 finalPoisiotn = new Vector2(1, 1);

    public SkeletonGraphic effect;

    public NewMegaRecipePopup() {}
        
    public IEnumerator StartAnimation(Vector2 destination, System.Action callback)
    {
        float firstSpeed = 2.1f;
        float secondSpeed = 2.4f;    

        // Update lerps from the field initScale, which each phase sets from the current scale.
        this.initScale = rectTransform.localScale;

        //move up with scale 
        this.initPosition = this.rectTransform.anchoredPosition;
        this.finalPoisiotn = Vector2.zero;

        this.moveTimer = 0;
        this.moveTotalTime = 1;
        this.moveSpeed = firstSpeed;
        this.activateMove = true;


        initScale = rectTransform.localScale;
        this.finalScale = new Vector2(0.5f, 0.5f);

        this.scaleTimer = 0;
        this.scaleTotalTime = 1f;
        this.scaleSpeed = firstSpeed;
        this.activateScale = true;

        yield return new WaitWhile(() => this.activateMove || this.activateScale);

        //clash

        initScale = rectTransform.localScale;
        this.finalScale = new Vector2(0.6f, 0.6f);

        this.scaleTimer = 0;
        this.scaleTotalTime = 1f;
        // At speed 0.4 this phase lasts about 2.5 s, against roughly 0.48 s for the first phase at
        // 2.1.
        this.scaleSpeed = 0.4f;
        this.activateScale = true;

        this.effect.gameObject.SetActive(true);

        yield return new WaitWhile(() => this.activateScale);

        //move down and scale
        this.initPosition = this.rectTransform.anchoredPosition;
        this.finalPoisiotn = destination;

        this.moveTimer = 0;
        this.moveTotalTime = 1;
        this.moveSpeed = secondSpeed;
        this.activateMove = true;


        initScale = rectTransform.localScale;
        // Start and end scale are equal, so this phase holds the scale while the popup moves.
        this.finalScale = initScale;

        this.scaleTimer = 0;
        this.scaleTotalTime = 1f;
        this.scaleSpeed = secondSpeed;
        this.activateScale = true;

        this.effect.gameObject.SetActive(false);

        yield return new WaitWhile(() => this.activateMove || this.activateScale);

        this.gameObject.DestroyNow();
        callback();
    }

    private void Update()
    {
        if (this.activateMove)
        {
            // The timer is used directly as the lerp t, so with a total time of 1 a phase lasts
            // 1/speed seconds.
            this.moveTimer += Time.deltaTime * this.moveSpeed;
            if (this.moveTimer > this.moveTotalTime)
            {
                // The flag clears on the frame the timer passes the total, but the lerp below
                // still runs; Vector2.Lerp clamps t to 1, so the end point is hit exactly.
                activateMove = false;
            }
            rectTransform.anchoredPosition = Vector2.Lerp(this.initPosition, this.finalPoisiotn, this.moveTimer);
        }

        if (this.activateScale)
        {
            this.scaleTimer += Time.deltaTime * this.scaleSpeed;
            if (this.scaleTimer > this.scaleTotalTime)
            {
                this.activateScale = false;
            }
            rectTransform.localScale = Vector2.Lerp(this.initScale, this.finalScale, this.scaleTimer);
        }
    }
}
