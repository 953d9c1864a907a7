using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UnityAnimatorEventController : MonoBehaviour
{
    [System.Serializable]
    public class AnimationEvent
    {
        public string name;
        public UnityEvent action;
    }
    public List<AnimationEvent> animationEvents;


    // When the AnimationEventController Receive an AnimationEvent object 
    // with the following methodName:
    //     "OnAnimationEvent",
    // It will parse that event as eventName to OnAnimationEvent
    //
    // once that method has been called it will know the event from the string supplied 
    // as eventName. So that it will lookup on the animationEvents list to check if 
    // the given event name has been registered, if so it will trigger an action
    // that has been previously registered
    //
    // sample usage:
    //  * if you have a method that will be called in animation timeline called : 
    //      Woody_Jump
    //  * Then, you need to register the action name with : 
    //      Woody_Jump api action that you want to call when animation method is receieved 
    //  * and that's it!

    private void OnAnimationEvent(string eventName)
    {
        // Every entry whose name matches fires, so duplicate names all run, in list order.
        foreach (AnimationEvent api in animationEvents)
        {
            // The match is an exact, case-sensitive string compare against the name sent by the
            // animation event.
            if (api.name.Equals(eventName))
            {
                api.action.Invoke();
            }
        }
    }
}
