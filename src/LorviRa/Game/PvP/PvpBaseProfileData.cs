/*
 * Holds one PvP player's name, id, avatar id and chef-hat count, filled from the login response
 * for the local user or from the match-made message for an opponent.
 */
using Network;
using UnityEngine;

namespace LorviRa.Game.PvP
{
  public class PvpBaseProfileData
  {
    public string UserName = string.Empty;
    public string UserId = string.Empty;
    public int AvatarId = 1;
    public int ChefHat;

    public void Init(HttpLoginEvent data)
    {
      UserName = data.nickName;
      UserId = data.id;
      // Only index 0 of the avatar and wallet arrays is read; if either is empty, the default
      // AvatarId of 1 or the earlier ChefHat value stays.
      if (data.avatar.Length > 0)
      {
        AvatarId = data.avatar[0];
      }

      if (data.walletTransaction != null && data.walletTransaction.wallet.Length > 0)
      {
        ChefHat = data.walletTransaction.wallet[0];
      }
    }

    public void Init(RealTimeMatchMadeEvent data)
    {
      UserName = data.userName;
      UserId = data.userId;
      AvatarId = data.avatarId;
      ChefHat = data.chefHat;
    }
  }
}
