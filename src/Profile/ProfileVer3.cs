/*
 * Profile version 3 adds no fields and copies exactly what version 2 does, differing only in its
 * version number, 3.
 */
namespace Profile
{
  public class ProfileVer3 : ProfileVer2
  {
    public ProfileVer3() : base(3)
    {
      
    }
    
    public ProfileVer3(int profileVersion) : base(profileVersion)
    {
    }

    public override void CopyFrom(Player player)
    {
      base.CopyFrom(player);
    }
  }
}
