/*
 * Scales a UI element in two separate ways. Setup plus StartAnimation scale a target RectTransform
 * linearly from its Setup scale to a given scale, driven by Update. HighlightUsingDOTween loops a
 * DOTween pulse on this object's own transform. StopHighlight restores the scale saved when the
 * pulse began and kills the sequence.
 */
using System;
using UnityEngine;
using DG.Tweening;
using LorviRa.Foundation.Base;

public class ItemScaler : Base, Destroyable
{
    private RectTransform target;
    private Vector3 originalScale = new Vector3();
    private Vector3 destinationScale = new Vector3();

    private float time;
    private float animationLength = 1.0f;

    private DG.Tweening.Sequence sequence;

    private bool isActive;

    public ItemScaler()
    {

    }

    public ItemScaler Setup(RectTransform rect, Vector3 targetScale)
    {
        this.target = rect;
        this.originalScale = rect.localScale;
        this.destinationScale = targetScale;
        return this;
    }

    public void StartAnimation(float time = 1f)
    {
        this.time = 0;
        this.animationLength = time;
        this.isActive = true;
    }

    public void HighlightUsingDOTween()
    {
        this.originalScale = this.transform.localScale;
        this.sequence = DG.Tweening.DOTween.Sequence();
        this.sequence.Append(
            this.rectTransform.DOScale(this.transform.localScale.x * 1.2f,
                0.3f
            )
        );
        this.sequence.Append(
            this.rectTransform.DOScale(this.transform.localScale.x * 1,
                0.3f
            )
        );

        this.sequence.SetLoops(-1);
        this.sequence.Play();
    }

    public void StopHighlight()
    {
        this.rectTransform.localScale = this.originalScale;
        // Kill(false) stops without completing the tweens, so the scale restored above stands.
        this.sequence.Kill(false);
    }

    private void Update()
    {
        if (this.isActive)
        {
            // time is normalized progress from 0 to 1; for example, a 0.5 s length at 60 fps adds
            // about 0.033 per frame.
            this.time += Time.deltaTime / this.animationLength;

            this.target.localScale = Vector3.Lerp(this.originalScale, this.destinationScale, this.time);

            if (this.time >= 1.0f)
            {
                // Snaps to the exact end scale, since time can overshoot 1.
                this.target.localScale = this.destinationScale;
                this.isActive = false;
            }
        }        
    }

    public void Destroy()
    {
        StopHighlight();
        UnityEngine.Object.Destroy(this);
    }
}
