/*
 * Plays a coin's two-stage Spine animation on a UI skeleton. Setup places the coin and records
 * where it must fly. The spin clip runs first, and when it completes, a target bone is moved to
 * the destination and the move clip starts. When the move clip completes, the coin is destroyed.
 * SetPause freezes or resumes the skeleton.
 */
using System.Runtime.CompilerServices;
using Spine;
using Spine.Unity;
using UnityEngine;

public class CoinScript : Base
{
    public SkeletonGraphic skeletonGraphic;
    [SpineAnimation] public string rotateAnimation;
    [SpineAnimation] public string moveAnimation;
    [SpineBone] public string targetBoneName;

    // World position used as the target destination.
    private Vector3 destWorldPosition;

    public void Setup(Vector3 startPos, Vector3 endPos)
    {
        transform.position = startPos;
        destWorldPosition = endPos;
        PlayAnimation(endPos);
    }

    private void PlayAnimation(Vector3 destWorldPosition)
    {
        // The same completion handler is attached to both clips' track entries and tells them
        // apart by animation name.
        skeletonGraphic.AnimationState.SetAnimation(0, rotateAnimation, false).Complete += CoinScript_Complete;
    }

    private void CoinScript_Complete(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == rotateAnimation)
        {
            // The destination is converted into the coin's local space and placed on the bone
            // before the move clip is started, so the bone is already in place when that clip
            // plays.
            var targetBone = skeletonGraphic.Skeleton.FindBone(targetBoneName);
            // Transform the position relative to this point
            var relativePos = transform.InverseTransformPoint(destWorldPosition);
            // In this case, canvas scale is 100 so we convert it to 0.01
            relativePos *= 0.01f;
            targetBone.SetPosition(relativePos);

            skeletonGraphic.AnimationState.SetAnimation(0, moveAnimation, false).Complete += CoinScript_Complete;
        }

        if (trackEntry.Animation.Name == moveAnimation)
        {
            Destroy(gameObject);
        }
    }

    public void SetPause(bool isPaused)
    {
        // A time scale of 0 halts the skeleton's animation, and 1 resumes it at normal speed.
        if (isPaused)
        {
            skeletonGraphic.timeScale = 0;
        }
        else
        {
            skeletonGraphic.timeScale = 1;
        }
    }
}
