/*
 * Plays a popup animation in which one or more curved trails fly from an origin element to a
 * target element, then runs a callback and closes. Setup moves both elements under this popup and
 * remembers where they came from. It then spawns one configured SlopingTrail per SlopeTrailClass
 * entry and starts a coroutine that waits for the spawned trails to destroy themselves. Once
 * Contents is empty, the coroutine invokes the callback, returns both elements to their old parent
 * and sibling index, and closes the state through the base Back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TelreTro;

public class Popup_SlopingPresenter : GameState
{
    public Vector2 trailScleRange;
    public Image trailImg;
    public Material trailMat;
    public RectTransform origin;
    public RectTransform target;
    public SlopingTrail baseSlopeTrail;
    public Transform Contents;
    public float radiusDestroy = 0.2f;
    public List<SlopeTrailClass> slopeTrails= new List<SlopeTrailClass>();
    private int originSiblingIndex;
    private int targetSiblingIndex;
    private Transform originParent;
    private Transform targetParent;
    private bool isSloping;

    /// <summary>
    /// Null arguments keep the origin and target already assigned in the inspector, and an img
    /// argument takes priority over trailImg for every spawned trail.
    /// </summary>
    public void Setup(RectTransform _origin = null, RectTransform _target = null, Image img = null,Action callBack = null)
    {
        if(_origin!=null)
        {
            origin = _origin;
        }
        originParent = origin.parent;
        originSiblingIndex = origin.GetSiblingIndex();
        origin.SetParent(transform);
        if (_target != null)
        {
            target = _target;
        }
        targetParent = target.parent;
        targetSiblingIndex = target.GetSiblingIndex();
        target.SetParent(transform);
        for (int i = 0; i < slopeTrails.Count; i++)
        {
            SlopingTrail slope= Instantiate(baseSlopeTrail);
            slope.transform.SetParent(Contents,false);
            slope.transform.localScale = Vector3.one;
            slope.origin = origin;
            slope.target = target;
            slope.radiusDestroy = radiusDestroy;
            slope.trailWidthRange = trailScleRange;
           
            if(img!=null)
            {
                slope.trailIcon = img;
            }
            else if(trailImg!=null)
            {
                slope.trailIcon = trailImg;
            }

            slope.slopeRadius = slopeTrails[i].slopeRadius;
            slope.slopeVelocity = slopeTrails[i].slopeVelocity;
            slope.StartSloping();
        }
        isSloping = true;
        // If slopeTrails is empty no trail is spawned, so the wait ends as soon as Contents has no
        // children.
        StartCoroutine(WaitForAction(callBack));
    }

    IEnumerator WaitForAction(Action callBack=null)
    {
        //wait for child to destroy
        yield return new WaitUntil(() => Contents.childCount==0);
        if(callBack!=null)
        {
            callBack();
        }
        // The parent is restored before the sibling index because the index is applied within
        // whatever parent the element currently has.
        origin.SetParent(originParent);
        origin.SetSiblingIndex(originSiblingIndex);
        target.SetParent(targetParent);
        target.SetSiblingIndex(targetSiblingIndex);
        isSloping = false;
        base.Back();
    }

    private void Update()
    {
        // Pressing W replays the animation with the current origin and target, but only while no
        // run is in progress.
        if (Input.GetKeyDown(KeyCode.W) && !isSloping)
            Setup();
    }

    /// <summary>
    /// Does nothing, so calls to Back leave this popup open; WaitForAction closes it through
    /// base.Back once all trails are gone.
    /// </summary>
    public override void Back()
    {
    }
}
[System.Serializable]
public class SlopeTrailClass
{
    [Range(-1000, 1000)]
    public float slopeRadius;
    [Range(0f, 70f)]
    public float slopeVelocity = 2;
}
