/*
 * Animates one trail point from an origin to a target along a curved path, then destroys its own
 * object. InitSlope places the point at the origin and puts a helper point, slopeTarget, half the
 * origin-target distance from the origin along x, at height slopeRadius. Each frame, the Sloping
 * coroutine eases the helper toward the target and the point toward the helper, which bends the
 * path. Destroying itself is how a trail signals completion to whatever watches its parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TelreTro;

public class SlopingTrail : Base
{
    [HideInInspector]
    public Vector2 trailWidthRange;
    [HideInInspector]
    public RectTransform origin;
    [HideInInspector]
    public RectTransform target;
    [HideInInspector]
    public RectTransform trailPoint;
    [HideInInspector]
    public float slopeVelocity=2;
    [HideInInspector]
    public float slopeRadius = 2;
    [HideInInspector]
    public Image trailIcon;

    [HideInInspector]
    public float radiusDestroy = 0.2f;

    public RectTransform slopeTarget;

    public Image trailPointImg;
    public TrailRenderer trail;


    public void StartSloping()
    {
        InitSlope();
        StartCoroutine(Sloping(origin, target, trailPoint));
    }

    IEnumerator Sloping(RectTransform _origin , RectTransform _target, RectTransform _trailPoint)
    {
        trailPoint.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        trail.enabled = true;
        // The target position is read once, so the path ignores later moves of the target.
        Vector2 targetPos =  _target.localPosition;
        _trailPoint.localPosition = origin.localPosition;
        while (true)
        {
            slopeTarget.localPosition = Vector2.Lerp(slopeTarget.localPosition, targetPos, Time.deltaTime * (slopeVelocity));
            // The point eases at twice the helper's rate. Lerp clamps its factor to 1, so with
            // slopeVelocity 70 at 60 fps (70 × 0.0167 ≈ 1.17) both jump straight onto their goals
            // in one frame.
            Vector2 newPos = Vector2.Lerp(_trailPoint.localPosition, slopeTarget.localPosition, Time.deltaTime * ((slopeVelocity) / 0.5f));
            if (trailIcon != null)
            {
                Vector2 target = Vector2.Lerp(trailPointImg.transform.localScale, new Vector2(0.1f,0.1f), Time.deltaTime * ((slopeVelocity) / 0.5f));
                trailPointImg.transform.localScale = target;
            }
            trail.widthMultiplier = Mathf.Lerp(trail.widthMultiplier,trailWidthRange.y,Time.deltaTime * ((slopeVelocity) / 0.5f));
            _trailPoint.localPosition = newPos;
            float distance = Vector2.Distance(newPos, targetPos);
            // Destroying the object ends the coroutine and removes this trail from its parent,
            // which is what the presenter's wait counts on.
            if (distance <= radiusDestroy)
            {
                //end coroutine
                Destroy(transform.gameObject);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void InitSlope()
    {
        if (trailIcon!=null)
        {
            trailPointImg.sprite = trailIcon.sprite;
            trailPointImg.enabled = true;
        }
        // The width starts at trailWidthRange.x and eases toward trailWidthRange.y while moving.
        trail.widthMultiplier = trailWidthRange.x;
        trailPoint.localPosition = origin.localPosition;
        //calculate middle point of two point
        float radius = Vector2.Distance(origin.localPosition, target.localPosition)/2;
        radius = Mathf.Abs(radius);

        // The helper is shifted toward the centre. Origin (300, -200) and target (0, 200) are 500
        // apart, so radius is 250 and the helper goes to (50, slopeRadius).
        if (origin.localPosition.x > 0)
        {
            slopeTarget.localPosition = new Vector2(origin.localPosition.x - radius, slopeRadius);
        }
        else
        {
            slopeTarget.localPosition = new Vector2(origin.localPosition.x + radius, slopeRadius);
        }
    }


}
