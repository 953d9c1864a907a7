/*
 * Plays game audio two ways: FMOD Studio events handle the music and the real-money shop sound,
 * and a pool of Unity AudioSources plays short clips. Awake resolves the music and SFX buses.
 * Start registers the service with the EventManager so OnEvent can react to level-up and
 * currency-spent events, and OnDestroy unregisters it. Only one music instance is tracked at a
 * time, and starting new music fades out the previous one. Mute flags are kept here and pushed to
 * the buses, and for SFX also to every pooled AudioSource.
 */
using System;
using System.Collections.Generic;
using FMOD.Studio;
using TelreTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LorviRa;

public class GameSoundService : Base, Service, EventListener
{
    [FMODUnity.EventRef]
    public string shopSuccessful = string.Empty;
    [FMODUnity.EventRef]
    public string menuMusicEventPath = string.Empty;
    [FMODUnity.EventRef]
    public string kitchenMusicEventPath = string.Empty;
    public string musicBusPath;
    public string sfxBusPath;

    [Header("Audio Clips")]
    public AudioClip coinClip;
    public AudioClip gemClip;
    public AudioClip customerClip;
    public AudioClip megaRecipeCookClip;
    public AudioClip fastConvertClip;
    public AudioClip convertorFinishClip;
    public AudioClip pauseClip;
    public AudioClip loseClip;
    public AudioClip userLevelUpClip;
    public AudioClip openingThemeClip;
    [Space(10)]
    public List<AudioSource> audioSources;

    FMOD.Studio.EventInstance musicInstance;
    FMOD.Studio.EventInstance kitchenMusicInstance;
    FMOD.Studio.ParameterInstance kitchenMusicParameter;
    FMOD.Studio.Bus musicBus;
    FMOD.Studio.Bus sfxBus;
    private bool isMusicMuted;
    private bool isSFXMuted;

    private void Awake()
    {
        // The inspector paths are stored without the "bus:/" prefix, so it is added here; a
        // musicBusPath of "Music" becomes "bus:/Music".
        musicBus = FMODUnity.RuntimeManager.GetBus("bus:/" + musicBusPath);
        sfxBus = FMODUnity.RuntimeManager.GetBus("bus:/" + sfxBusPath);
    }

    private void Start()
    {
        // Registration needs the EventManager to be findable through ServiceLocator. The matching
        // UnRegister in OnDestroy takes this listener back out when the component goes away.
        ServiceLocator.Find<EventManager>().Register(this);
    }

    private void OnDestroy()
    {
        ServiceLocator.Find<EventManager>().UnRegister(this);
    }

    public void PlayShopSuccessful()
    {
        // The default empty path makes this return silently instead of handing FMOD an empty event
        // path.
        if (shopSuccessful.IsNullOrEmpty())
            return;

        FMODUnity.RuntimeManager.PlayOneShot(shopSuccessful);
    }

    public void PlayMenuMusic()
    {
        PlayMusic(menuMusicEventPath);
    }

    public void PlayKitchenMusic()
    {
        PlayMusic(kitchenMusicEventPath);
        // Keeps its own handle to the kitchen instance so PauseKitchenMusic can reach it. If menu
        // music later replaces musicInstance, this handle still refers to the kitchen instance
        // that was stopped.
        kitchenMusicInstance = musicInstance;
    }

    private void PlayMusic(string eventPath)
    {
        // ALLOWFADEOUT lets the old track fade out instead of cutting off. The new instance starts
        // straight after, so the two can overlap while the fade runs.
        musicInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        musicInstance = FMODUnity.RuntimeManager.CreateInstance(eventPath);
        musicInstance.start();
    }

    public void PauseKitchenMusic()
    {
        // kitchenMusicInstance is only assigned once kitchen music starts, so the validity check keeps
        // this a no-op instead of calling an empty handle.
        if (kitchenMusicInstance.isValid())
            kitchenMusicInstance.setPaused(true);
    }

    public bool IsMusicMuted()
    {
        return isMusicMuted;
    }

    public bool IsSFXMuted()
    {
        return isSFXMuted;
    }

    public void ToggleMusicMuteness()
    {
        // The toggle flips the stored flag, not the bus state, so the two stay matched only while
        // every mute change goes through the setters.
        SetMuiscMuteness(!IsMusicMuted());
    }

    public void ToggleSFXMuteness()
    {
        SetSFXMuteness(!IsSFXMuted());
    }

    public void SetMuiscMuteness(bool isMuted)
    {
        isMusicMuted = isMuted;
        musicBus.setMute(isMuted);
    }

    public void SetSFXMuteness(bool isMuted)
    {
        isSFXMuted = isMuted;
        sfxBus.setMute(isMuted);
        // Clip sounds play on Unity AudioSources outside FMOD, so SFX muting has to reach them as
        // well as the bus; music muting touches only the bus.
        audioSources.ForEach(x => x.mute = isMuted);
    }

    private void PlayAudioClip(AudioClip audioClip)
    {
        // Takes the first source whose isPlaying is false. If every source is busy, the clip is
        // dropped rather than queued.
        var audioSource = audioSources.Find(x => !x.isPlaying);
        if (audioSource != null)
            audioSource.PlayOneShot(audioClip);
    }

    public void PlayOpeningTheme()
    {
        PlayAudioClip(openingThemeClip);
    }

    private void PlayUserLevelUp()
    {
        PlayAudioClip(userLevelUpClip);
    }

    public void PlayLose()
    {
        PlayAudioClip(loseClip);
    }

    public void PlayMegaRecipeCook()
    {
        PlayAudioClip(megaRecipeCookClip);
    }

    private void PlayCurrencySpent(CurrencySpentEvent evt)
    {
        // Gold and Gem play pooled clips, while RealMoney goes through the FMOD shop event; any
        // other currency type plays nothing.
        if (evt.currency.type == Shop.Currency.Type.Gold)
            PlayAudioClip(coinClip);
        else if (evt.currency.type == Shop.Currency.Type.Gem)
            PlayAudioClip(gemClip);
        else if (evt.currency.type == Shop.Currency.Type.RealMoney)
            PlayShopSuccessful();
    }

    public void PlayPause()
    {
        PlayAudioClip(pauseClip);
    }

    public void PlayConvertorFinish()
    {
        PlayAudioClip(convertorFinishClip);
    }

    public void PlayCustomerAdded()
    {
        PlayAudioClip(customerClip);
    }

    public void PlayFastConvert()
    {
        PlayAudioClip(fastConvertClip);
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        // Any other event type is ignored.
        if (evt is UserLevelUpEvent)
        {
            PlayUserLevelUp();
        }
        else if (evt is CurrencySpentEvent)
        {
            PlayCurrencySpent(evt.As<CurrencySpentEvent>());
        }
    }
}
