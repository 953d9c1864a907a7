  /*
   * Drives a two-door refrigerator animation on track 0 and remembers which door is open. Each
   * door has an FMOD emitter whose first parameter is set to 0 when the door opens and 1 when it
   * closes, just before Play. Sounds are skipped when an emitter is missing or has no event.
   */
  using Spine.Unity;
  using UnityEngine;
using FMODUnity;

  public class InGameRefrigerator : Base
  {   
      public SkeletonGraphic refrigeratorSkeletonGraphic;
      private bool isRefrigeratorUpDoorOpen;
      private bool isRefrigeratorDownDoorOpen;
      public string openUpDoorAnimationName = string.Empty;
      public string closeUpDoorAnimationName = string.Empty;
      public string openDownDoorAnimationName = string.Empty;
      public string closeDownDoorAnimationName = string.Empty;
      [Header("Sound")]
      [SerializeField]
      private StudioEventEmitter freezerEventemitter;

      [SerializeField]
      private StudioEventEmitter fridgeEventEmitter;

      public void OpenDownDoor()
      {
          if (fridgeEventEmitter != null && fridgeEventEmitter.Event.HasContent())
          {
              // The parameter must be written before Play. CloseDoors writes 1 for the closing
              // sound.
              fridgeEventEmitter.Params[0].Value = 0;
              fridgeEventEmitter.Play();
          }
          // CloseDoors runs before this door's flag is set, so the other open door plays its close
          // first. For example, with the upper door open, OpenDownDoor plays close-up and then
          // open-down.
          CloseDoors();
          isRefrigeratorDownDoorOpen = true;
          refrigeratorSkeletonGraphic.AnimationState.SetAnimation(0, openDownDoorAnimationName, false);
      }

      public void OpenUpDoor()
      {
          if (freezerEventemitter != null && freezerEventemitter.Event.HasContent())
          {
              freezerEventemitter.Params[0].Value = 0;
              freezerEventemitter.Play();
          }
          CloseDoors();
          isRefrigeratorUpDoorOpen = true;
          refrigeratorSkeletonGraphic.AnimationState.SetAnimation(0, openUpDoorAnimationName, false);
      }

      /// <summary>
      /// Does nothing when neither door is open. Each open door gets its close sound and animation,
      /// and its flag is cleared.
      /// </summary>
      public void CloseDoors()
      {
          if (isRefrigeratorUpDoorOpen)
          {
              if (freezerEventemitter != null&& freezerEventemitter.Event.HasContent())
              {
                  freezerEventemitter.Params[0].Value = 1;
                  freezerEventemitter.Play();
              }
              isRefrigeratorUpDoorOpen = false;
              refrigeratorSkeletonGraphic.AnimationState.SetAnimation(0, closeUpDoorAnimationName, false);
          }

          if (isRefrigeratorDownDoorOpen)
          {
              if (fridgeEventEmitter != null && fridgeEventEmitter.Event.HasContent())
              {
                  fridgeEventEmitter.Params[0].Value = 1;
                  fridgeEventEmitter.Play();
              }
              isRefrigeratorDownDoorOpen = false;
              refrigeratorSkeletonGraphic.AnimationState.SetAnimation(0, closeDownDoorAnimationName, false);
          }
      }
  }
