/*
 * Fills a row of image slots with icons for premium ingredients or power-ups. Found items are
 * packed from the first slot, and the parent objects of the remaining slots are hidden.
 */
using System.Collections.Generic;
using DG.Tweening;
using LorviRa.Data.Configuration;
using LorviRa.Game.PvP;
using LorviRa.Game.Gameplay;
using Network;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;

namespace LorviRa.Presentation.PvP
{
  public class PvpPowerUpPI : MonoBehaviour
  {
    public List<Image> Images;

    public void InitByPremiumIngredient(List<int> items)
    {
      var validSlots = 0;
      // Unknown ids are skipped without using a slot: for items [5, 99, 7] with 99 missing, slots
      // 0 and 1 get icons and slots from 2 onward are hidden. Found items must not outnumber
      // Images.
      foreach (var item in items)
      {
        var data = ServiceLocator.Find<FoodsDatabase>().GetById(item);
        if (data != null)
        {
          Images[validSlots].sprite = data.image;
          Images[validSlots].gameObject.SetActive(true);
          validSlots++;
        }
      }

      for (var i = validSlots; i < Images.Count; i++)
      {
        // Hides the parent rather than the image, so the whole slot frame disappears.
        Images[i].transform.parent.gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Same packing as InitByPremiumIngredient, but with icons taken from PowerUpsDatabase.
    /// </summary>
    public void InitByPowerUps(List<int> items)
    {
      var validSlots = 0;
      foreach (var item in items)
      {
        var powerUpConfigRef = ServiceLocator.Find<PowerUpsDatabase>().GetById(item);
        if (powerUpConfigRef != null)
        {
          Images[validSlots].sprite = powerUpConfigRef.image;
          Images[validSlots].gameObject.SetActive(true);
          validSlots++;
        }
      }

      for (var i = validSlots; i < Images.Count; i++)
      {
        Images[i].transform.parent.gameObject.SetActive(false);
      }
    }
  }
}
