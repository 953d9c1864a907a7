/*
 * Sets up one player's column on the result screen: name, avatar animation, result label and two
 * icon rows. The premium ingredient row is a copy of the power-up row, made in Init and placed 35
 * units lower.
 */
using System.Collections.Generic;
using LorviRa.Data.Configuration;
using LorviRa.Game.Gameplay;
using LorviRa.Game.PvP;
using Network;
using TelreTro;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace LorviRa.Presentation.PvP
{
  public class PvpResultUserData : MonoBehaviour
  {
    public SkeletonGraphic avatarSkeleton;
    public GameObject avatarObject;
    public Text UserName;
    public PvpPowerUpPI pvpPowerUp;
    private PvpPowerUpPI pvpPremiumIngredient;
    public string UserId = string.Empty;
    public Text resultText;
    public Color redColor = Color.red;
    public Color greenColor = Color.green;

    public void Init(string animationName, PvpBaseProfileData data, List<int> powerUp, List<int> premiumIngredient)
    {
      UserId = data.UserId;

      // The copy goes under the same parent with the same scale; every Init call creates another
      // copy.
      pvpPremiumIngredient = Instantiate(pvpPowerUp, pvpPowerUp.transform.parent, false);
      pvpPremiumIngredient.transform.localScale = pvpPowerUp.transform.localScale;
      var rectTransform = pvpPremiumIngredient.gameObject.GetComponent<RectTransform>();
      rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y - 35,
        rectTransform.localPosition.z);

      UserName.SetText(data.UserName);
      // The avatar id must exist in AvatarDatabase; the skeleton is swapped before the looping
      // animation is set on track 0.
      avatarSkeleton.SetSkeletonAsset(ServiceLocator.Find<AvatarDatabase>().GetById(data.AvatarId).skeletonData);
      avatarSkeleton.AnimationState.SetAnimation(0, animationName, true);
      pvpPowerUp.InitByPowerUps(powerUp);
      pvpPremiumIngredient.InitByPremiumIngredient(premiumIngredient);
      
      SetResultText(animationName);
    }

    /// <summary>
    /// The animation name doubles as the result key: "2" shows the first label in green, "3" the
    /// second in red, and any other value hides the label.
    /// </summary>
    private void SetResultText(string animationName)
    {
      if (animationName == "2")
      {
        resultText.SetText(LocalizationService.Get(112491));
        resultText.color = greenColor;
      }
      else if (animationName == "3")
      {
        resultText.SetText(LocalizationService.Get(112492));
        resultText.color = redColor;
      }
      else
      {
        resultText.gameObject.SetActive(false);
      }
    }
  }
}
