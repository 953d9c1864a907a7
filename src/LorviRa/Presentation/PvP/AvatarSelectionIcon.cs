/*
 * An avatar choice icon that shows a Spine skeleton from an avatar config and reports the avatar's
 * id. Select and DeSelect only raise their events and keep no state, so the caller tracks which
 * icon is chosen.
 */
using LorviRa.Data.Configuration;
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.UI;
using TelreTro;
using Spine.Unity;

namespace LorviRa.Presentation.PvP
{
    public class AvatarSelectionIcon : Base
    {
        public SkeletonGraphic avatarSkeleton;

        [Header("Unity Events")]
        public UnityEvent onSelected;
        public UnityEvent onDeselected;

        AvatarConfig data;

        public AvatarSelectionIcon Setup(AvatarConfig avatar)
        {
            data = avatar;
            avatarSkeleton.SetSkeletonAsset(avatar.skeletonData);

            return this;
        }

        public int GetAvatarId()
        {
            // Requires Setup to have run first, since data is only assigned there.
            return data.id;
        }

        public void Select()
        {
            onSelected.Invoke();
        }

        public void DeSelect()
        {
            onDeselected.Invoke();
        }
    }
}
