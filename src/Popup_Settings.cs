/*
 * Settings popup for muting music and sound effects, rating the game, opening external pages and
 * writing to support. Setup raises a popup-open event, caches the sound service that every toggle
 * handler reads, and syncs the icons and the rate-us button, so it must run before any click
 * handler. Each toggle flips the setting in the service, broadcasts the new muted state, then
 * redraws its icon.
 */
using DG.Tweening;
using System;
using UnityEngine;
using TelreTro;
using UnityEngine.UI;
using LorviRa;

public class Popup_Settings : GameState
{
    public Image musicButtonIcon, sfxButtonIcon;
    public Button rateUsButton;

    [Space(10f)]
    public Sprite musicOnIcon;
    public Sprite musicOffIcon, sfxOnIcon, sfxOffIcon;

    private GameSoundService soundService;

    public Popup_Settings Setup()
    {
        ServiceLocator.Find<EventManager>().Propagate(new PopupOpenEvent(this.GetType()), this);

        soundService = ServiceLocator.Find<GameSoundService>();

        SetMusicButtonIcon();
        SetSfxButtonIcon();
        CheckRateUsStatus();

        return this;
    }

    void SetMusicButtonIcon()
    {
        if (soundService.IsMusicMuted())
        {
            musicButtonIcon.sprite = musicOffIcon;
        }
        else
        {
            musicButtonIcon.sprite = musicOnIcon;
        }
    }
    void SetSfxButtonIcon()
    {
        if (soundService.IsSFXMuted())
        {
            sfxButtonIcon.sprite = sfxOffIcon;
        }
        else
        {
            sfxButtonIcon.sprite = sfxOnIcon;
        }
    }
    void CheckRateUsStatus()
    {
        // The button is hidden once the game is rated, and nothing here shows it again.
        if (gameManager.rateUsManager.IsGameRated())
        {
            rateUsButton.gameObject.SetActive(false);
        }
    }
    public void OnMusicButtonClick()
    {
        soundService.ToggleMusicMuteness();
        // The event carries the state read after toggling, so listeners receive the new value.
        ServiceLocator.Find<EventManager>().Propagate(new MusicSettingChangedEvent(soundService.IsMusicMuted()), this);
        SetMusicButtonIcon();
    }
    public void OnSfxButtonClick()
    {
        soundService.ToggleSFXMuteness();
        ServiceLocator.Find<EventManager>().Propagate(new SFXSettingsChangedEvent(soundService.IsSFXMuted()), this);
        SetSfxButtonIcon();
    }
    public void OnTelegramButtonClick()
    {
        Application.OpenURL("https://t.me/ExampleGameChannel");
        ServiceLocator.Find<EventManager>().Propagate(new OpenUrlSettingsEvent(), this);
    }
    public void OnInstagramButtonClick()
    {
        Application.OpenURL("https://www.instagram.com/examplegamepage/");
        ServiceLocator.Find<EventManager>().Propagate(new OpenUrlSettingsEvent(), this);
    }
    public void OnSupportButtonClick()
    {
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.SettingRules);
        SupportEmail();
        ServiceLocator.Find<EventManager>().Propagate(new OpenUrlSettingsEvent(), this);
    }
    /// <summary>
    /// Builds a mailto link whose body lists the device model, operating system, app version and
    /// analytics user id. The body is URI-escaped so its spaces and newlines survive in the link.
    /// </summary>
    void SupportEmail()
    {
        string email = "support@studio.example";
        string subject = "LorviRa- Customer Support";

        string device = SystemInfo.deviceModel;
        string operatingSystem = SystemInfo.operatingSystem;
        string deviceVersion = Application.version;

        string playerData = DevToDev.Analytics.UserId;

        string body = "\n\n\n" + device + " + " + operatingSystem + " + " + " + " + deviceVersion + " + " + playerData;

        body = Uri.EscapeUriString(body);

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    public void OnRateUsButtonClick()
    {
        // After the rate-us flow finishes, Setup runs again, which raises another popup-open event
        // and re-checks the rate-us button.
        gameManager.rateUsManager.ShowRateUs(() =>
        {
            Setup();
        });
    }
    public void OnCloseButton()
    {
        base.Back();
        // The close event's flag is false for this button and true for the Back override, so
        // listeners can tell the two paths apart.
        ServiceLocator.Find<EventManager>().Propagate(new PopupCloseEvent(this.GetType(), false), this);
    }
    public override void Back()
    {
        base.Back();
        ServiceLocator.Find<EventManager>().Propagate(new PopupCloseEvent(this.GetType(), true), this);
    }
}
