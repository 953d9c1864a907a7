/*
 * Animates a ScrollRect vertically with DOTween. Play jumps to startNormPos, waits startDelay,
 * tweens to endNormPos over duration seconds, then fires onCompleted. Normalized positions run
 * from 0 at the bottom to 1 at the top.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollViewAnimator : MonoBehaviour
{
    public float startNormPos;
    public float endNormPos;
    public float duration;
    public float startDelay;

    public UnityEvent onCompleted;

    ScrollRect scrollRect;

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    public void Play()
    {
        scrollRect.verticalNormalizedPosition = startNormPos;
        scrollRect.DOVerticalNormalizedPos(endNormPos, duration)
            .SetDelay(startDelay)
            .OnComplete(() => { onCompleted.Invoke(); })
            .Play();
    }
}
