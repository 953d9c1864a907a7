/*
 * Static sound helpers built on FMOD Studio through RuntimeManager. Short effects are fired as
 * one-shots, while convertor and background sounds use event instances whose named parameters
 * (OpenDoor, State, TrackNumber, ToEnd) are set around start. The refrigerator and background
 * music instances live in static fields, so each call that creates one replaces the stored
 * instance. BackgroundMusic acts only after BackgroundMusicSetup has created a valid instance, and
 * the State and Playback enums choose the parameter value or playback action applied.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using UnityEngine.SceneManagement;

public static class SoundManager
{
    public static EventInstance backgroundMusicEventInstance;
    public static EventInstance refrigeratorEvent;
    public static ParameterInstance refrigeratorDoorOpen;
    public static int panParameterValue = 0;
    public static int potParameterValue;

    #region Functionality

    #region Category Taps

    public static void TapCategories(string categoryEventPath, Vector3 categoryPosition)
    {
        RuntimeManager.PlayOneShot(categoryEventPath, categoryPosition);
    }

    #endregion

    #region Table Setups

    #region Refrigerator

    /// <summary>
    /// Releases the previous refrigerator instance before creating a new one, so at most one is
    /// held here; FMOD frees a released instance once it stops rather than cutting it off. The door
    /// parameter is set to 1 for opening or 0 for closing before start, so playback begins with
    /// that value.
    /// </summary>
    public static void TapRegrigerator(string refrigeratorEventPath, Vector3 refrigeratorPosition, bool isOpening)
    {
        if (refrigeratorEvent.isValid())
            refrigeratorEvent.release();
        refrigeratorEvent = RuntimeManager.CreateInstance(refrigeratorEventPath);
        refrigeratorEvent.getParameter("OpenDoor", out refrigeratorDoorOpen);

        if (isOpening)
            refrigeratorDoorOpen.setValue(1);
        else
            refrigeratorDoorOpen.setValue(0);

        refrigeratorEvent.start();
    }

    #endregion

    #region Pan

    public static void PanConvertor(string panEventPath, Vector3 panPosition, State state)
    {
        var panTracksValues = new List<int>() { 1, 2, 3 };
    }

    #endregion

    #region Convertor

    /// <summary>
    /// Creates a fresh instance, maps Input, Active and Finish to State values 1, 2 and 3, then
    /// starts and immediately releases it; FMOD destroys a released instance once playback stops,
    /// so no handle is kept.
    /// </summary>
    public static void Convertor(string eventPath, Vector3 conertorPosition, State state)
    {
        var eventInstance = RuntimeManager.CreateInstance(eventPath);
        eventInstance.getParameter("State", out var convertorState);

        switch (state)
        {
            case State.Input:
                convertorState.setValue(1);
                break;

            case State.Active:
                convertorState.setValue(2);
                break;

            case State.Finish:
                convertorState.setValue(3);
                break;
        }
        eventInstance.start();
        eventInstance.release();
    }

    /// <summary>
    /// Drives a caller-owned instance: only Active starts it before setting State 2, while Input
    /// and Finish only change the parameter. This overload never releases the instance, so the
    /// caller stays responsible for that.
    /// </summary>
    public static void Convertor(EventInstance convertorEvent, Vector3 conertorPosition, State state)
    {
        convertorEvent.getParameter("State", out var convertorState);

        switch (state)
        {
            case State.Input:
                convertorState.setValue(1);
                break;

            case State.Active:
                convertorEvent.start();
                convertorState.setValue(2);
                break;

            case State.Finish:
                convertorState.setValue(3);
                break;
        }
    }

    public static void ConvertorInput(string eventPath, Vector3 convertorPosition)
    {
        RuntimeManager.PlayOneShot(eventPath, convertorPosition);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so TrackNumber is 1, 2 or 3; the instance
    /// is released right after starting.
    /// </summary>
    public static void ConvertorActive(string eventPath, Vector3 convertorPosition)
    {
        var trackNumber = UnityEngine.Random.Range(1, 4);
        var eventInstance = RuntimeManager.CreateInstance(eventPath);
        eventInstance.getParameter("TrackNumber", out var trackNumberParameter);
        trackNumberParameter.setValue(trackNumber);
        eventInstance.start();
        eventInstance.release();
    }

    #endregion

    #endregion

    #region Background Music

    /// <summary>
    /// Creates the music instance only when MonoEx.HasContent accepts the path; otherwise it logs
    /// and leaves the stored instance as it was. Playback is not started here.
    /// </summary>
    public static void BackgroundMusicSetup(string eventPath)
    {
        if (MonoEx.HasContent(eventPath))
            backgroundMusicEventInstance = RuntimeManager.CreateInstance(eventPath);
        else
            Debug.Log("No FMOD event path found");
    }

    /// <summary>
    /// Does nothing without a valid instance. When the game manager reports music off, it fades out
    /// whatever playbackStatus asks for; Start resets ToEnd to 0 before starting, and Stop fades
    /// out with ALLOWFADEOUT.
    /// </summary>
    public static void BackgroundMusic(Playback playbackStatus)
    {
        if(backgroundMusicEventInstance.isValid())
        {
            backgroundMusicEventInstance.getParameter("ToEnd", out var backgroundMusicToEnd);

            if (!Base.gameManager.MusicPlaying)
            {
                backgroundMusicEventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                return;
            }

            switch (playbackStatus)
            {
                case Playback.Start:
                    backgroundMusicToEnd.setValue(0);
                    backgroundMusicEventInstance.start();
                    break;

                case Playback.Stop:
                    backgroundMusicEventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                    break;
            }
        }
    }

    #endregion

    #region Setup

    /// <summary>
    /// These values match the State parameter values Convertor sets, 1 through 3.
    /// </summary>
    public enum State
    {
        Input = 1,
        Active = 2,
        Finish = 3
    }

    public enum Playback
    {
        Start = 1,
        Pause = 2,
        Stop = 3
    }

    #endregion

    #endregion

}
