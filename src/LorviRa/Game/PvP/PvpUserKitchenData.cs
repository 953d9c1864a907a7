/*
 * Stores the user's remaining durability, which login sets to 100 whatever the login data holds.
 */
using Network;

namespace LorviRa.Game.PvP
{
  public class PvpUserKitchenData
  {
    public int remainingDurability;

    internal void Init(HttpLoginEvent data)
    {
      this.remainingDurability = 100;
    }
  }
}
