/*
 * Loads and saves the player profile as JSON under the "profile" key through PlayerPrefsEx.
 * InitializeProfile first reads only the version through ProfileBase, then chooses a reader for
 * that version. Each reader falls back to default values when the string is empty and copies the
 * result into a new Player. Stored versions below 4 are replaced by a fresh ProfileVer3 at version
 * 4, and all PlayerPrefs are deleted. SaveProfile writes a ProfileVer3 stamped with the current
 * version.
 */
using System;
using Profile;
using TelreTro;
using UnityEngine;

namespace Profile
{
    [Serializable]
    public class ProfileBase
    {
        public int version = 1;  // version number of profile

        public ProfileBase(int profileVersion)
        {
            this.version = profileVersion;
        }
    }
}

/// <summary>
/// Profile containing Data
/// </summary>
public class ProfileModel
{
    /// <summary>
    /// The current version, used for new profiles and stamped on every save.
    /// </summary>
    static int ProfileVersion = 4;


    public Player player;

    public void InitializeProfile()
    {
        // With nothing stored, this default at version 4 and the empty json lead to a default
        // profile.
        ProfileBase profile = new ProfileBase(ProfileVersion);
        var profileJson = PlayerPrefsEx.GetString("profile", string.Empty);
        if (profileJson.HasContent())
        {
            // JsonUtility fills only the fields ProfileBase declares, so only version is read at
            // this step.
            profile = JsonUtility.FromJson<ProfileBase>(profileJson);
        }
        // Example: a stored version 2 is replaced by new ProfileVer3(4), the json is rebuilt from
        // it, every PlayerPrefs key is deleted, and the switch then reads that json as version 4.
        if (profile.version < 4)
        {
            profile = new ProfileVer3(ProfileVersion);
            profileJson = JsonUtility.ToJson(profile);
            PlayerPrefs.DeleteAll();
        }
        // A version above 4 matches no case, so player keeps whatever value it had.
        switch (profile.version)
        {
            case 1:
                player = GetProfileVer1(profileJson);
                break;
            case 2:
                player = GetProfileVer2(profileJson);
                break;
            case 3:
                player = GetProfileVer3(profileJson);
                break;
            case 4:
                player = GetProfileVer4(profileJson);
                break;
        }
    }


    private Player GetProfileVer1(string json)
    {
        Player player = new Player();
        ProfileVer1 profileVer1 = new ProfileVer1();
        if (json.HasContent())
        {
            profileVer1 = JsonUtility.FromJson<ProfileVer1>(json);
        }
        player.CopyFrom(profileVer1);
        return player;
    }

    private Player GetProfileVer2(string json)
    {
        Player player = new Player();
        ProfileVer2 profileVer2 = new ProfileVer2();
        if (json.HasContent())
        {
            profileVer2 = JsonUtility.FromJson<ProfileVer2>(json);
        }
        player.CopyFrom(profileVer2);
        return player;
    }

    private Player GetProfileVer3(string json)
    {
        Player player = new Player();
        ProfileVer3 profileVer3 = new ProfileVer3();
        if (json.HasContent())
        {
            profileVer3 = JsonUtility.FromJson<ProfileVer3>(json);
        }
        player.CopyFrom(profileVer3);
        return player;
    }
    /// <summary>
    /// Version 4 data is read in the ProfileVer3 layout, with its default built at the current
    /// version.
    /// </summary>
    private Player GetProfileVer4(string json)
    {
        Player player = new Player();
        ProfileVer3 profileVer3 = new ProfileVer3(ProfileVersion);
        if (json.HasContent())
        {
            profileVer3 = JsonUtility.FromJson<ProfileVer3>(json);
        }
        player.CopyFrom(profileVer3);
        return player;
    }

    public void SaveProfile()
    {
        // Saving copies player into a new ProfileVer3 and replaces the stored string in full.
        ProfileVer3 profile = new ProfileVer3(ProfileVersion);
        profile.CopyFrom(player);
        var profileJson = JsonUtility.ToJson(profile);
        PlayerPrefsEx.SetString("profile", profileJson);
    }

}
