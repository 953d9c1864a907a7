/*
 * Profile version 2 adds the player's current convertors and the ids of owned convertor items to
 * everything version 1 copies.
 */
using System.Collections.Generic;

namespace Profile
{
  [System.Serializable]
  public class ProfileVer2 : ProfileVer1
  {
    public List<ConvertorProgressData> currentConvertors = new List<ConvertorProgressData>();
    public List<int> ownedConvertorItems = new List<int>();

    public ProfileVer2() : base(2)
    {
      
    }

    public ProfileVer2(int profileVersion) : base(profileVersion)
    {
    }

    public override void CopyFrom(Player player)
    {
      // The base copy runs first, and convertor data is then appended to the lists.
      base.CopyFrom(player);

      foreach (var convertor in player.currentConvertors)
      {
        currentConvertors.Add(new ConvertorProgressData().CopyFrom(convertor));
      }

      foreach (var convertorItem in player.ownedConvertorItems)
      {
        ownedConvertorItems.Add(convertorItem.id);
      }
    }

    [System.Serializable]
    public class ConvertorProgressData
    {
      public int id;
      public int level;
      public int itemId;

      public ConvertorProgressData CopyFrom(ConvertorData convertorData)
      {
        id = convertorData.convertorRef.id;
        level = convertorData.convertorLevel;
        // A convertor with no item stores item id 0.
        itemId = convertorData.convertorItemRef == null ? 0 : convertorData.convertorItemRef.id;

        return this;
      }
    }
  }
}
