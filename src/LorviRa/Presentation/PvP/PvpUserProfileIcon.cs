/*
 * Fills a profile card from PvpBaseProfileData: the chef-hat count if that label exists, a Spine
 * avatar picked by AvatarId from the AvatarDatabase, and the user name. If an opponentImage
 * placeholder is assigned, it is hidden and the animated avatar is shown instead.
 */
using LorviRa.Game.PvP;
using TelreTro;
using UnityEngine;

namespace LorviRa.Presentation.PvP
{

    public class PvpUserProfileIcon : MonoBehaviour
    {
        public LocalText chefHatLabel;
        public Spine.Unity.SkeletonGraphic skeletonGraphic;
        public LocalText userNameLabel;
        public GameObject avatarSpotLight;
        public GameObject opponentImage;

        public PvpUserProfileIcon Setup(PvpBaseProfileData userProfile)
        {
            if (chefHatLabel != null)
                chefHatLabel.SetText(userProfile.ChefHat.ToString());
            skeletonGraphic.SetSkeletonAsset(ServiceLocator.Find<AvatarDatabase>().GetById(userProfile.AvatarId).skeletonData);
            skeletonGraphic.startingLoop = true;
            userNameLabel.SetText(userProfile.UserName);
            if (opponentImage != null)
            {
                opponentImage.gameObject.SetActive(false);
                skeletonGraphic.gameObject.SetActive(true);
            }
            return this;
        }
    }

}
