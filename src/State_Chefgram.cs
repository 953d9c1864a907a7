/*
 * Runs a tabbed screen where each switch pairs a button with a page, ON/OFF sprites and a
 * SwitchType. Clicking one deactivates every page, shows the chosen page, puts its name in the
 * header, and calls the hook for its type. A separate toggle button flips between its two sprites.
 */
using TelreTro;


using UnityEngine.UI;
using UnityEngine;

public class State_Chefgram : GameState
{
    public doublePoleSwitch[] Switches;
    public LocalText headetTile;
    public ToggleClass toggle;
    void Start()
    {
        InitButtons();
    }
    private void InitButtons()
    {
        foreach(var data in Switches)
        {
            // Each foreach iteration has its own data variable, so every button's lambda captures
            // its own switch.
            data.Btn.onClick.AddListener(() => Switch_OnClick(data));
        }
    }

    private void Switch_OnClick(doublePoleSwitch data)
    {
        // Resetting every switch first leaves only the clicked button showing ON and its page
        // active.
        foreach (var dataItem in Switches)
        {
            dataItem.Btn.image.sprite = dataItem.OFF;
            dataItem.Page.SetActive(false);
        }
        data.Btn.image.sprite = data.ON;
        data.Page.SetActive(true);

        headetTile.SetText(data.name); 

        if (data.Type == SwitchType.Home)
        {
            HomePage_OnClick();
        }
        else if (data.Type == SwitchType.Search)
        {
            SearchPage_OnClick();
        }
        else if (data.Type == SwitchType.Achievement)
        {
            AchievementPage_OnClick();
        }
        else if (data.Type == SwitchType.Friend)
        {
            FriendPage_OnClick();
        }
        else if (data.Type == SwitchType.Profile)
        {
            ProfilePage_OnClick();
        }
    }

    public void HomePage_OnClick()
    {
    }
    public void SearchPage_OnClick()
    {

    }
    public void AchievementPage_OnClick()
    {

    }
    public void FriendPage_OnClick()
    {

    }
    public void ProfilePage_OnClick()
    {

    }

    private void DeactiveAllPages()
    {

    }
    public void Toggle_OnClick()
    {
        // Sprites are compared by reference, so a button showing neither sprite stays unchanged.
        if (toggle.Btn.image.sprite == toggle.OFF)
        {
            toggle.Btn.image.sprite = toggle.ON;
        }
        else if (toggle.Btn.image.sprite == toggle.ON)
        {
            toggle.Btn.image.sprite = toggle.OFF;
        }
    }
}

/// <summary>
/// Serializable so that arrays of switches can be set up in the Unity inspector.
/// </summary>
[System.Serializable]
public class doublePoleSwitch
{
    public string name;
    public SwitchType Type;
    public GameObject Page;
    public Button Btn;
    public Sprite OFF;
    public Sprite ON;
}
[System.Serializable]
public class ToggleClass
{
    public Button Btn;
    public Sprite OFF;
    public Sprite ON;
}
