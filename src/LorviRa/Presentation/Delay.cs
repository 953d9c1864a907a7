/*
 * Invokes onFinished once, delay seconds after Init, on the UnityClock with this component as
 * owner; destroying the object first unschedules the pending call.
 */
using LorviRa.Foundation.Unity;
using TelreTro;
using UnityEngine;
using UnityEngine.Events;

namespace LorviRa.Presentation
{
    public class Delay : MonoBehaviour
    {
        public UnityEvent onFinished;

        private void OnDestroy()
        {
            ServiceLocator.Find<UnityClock>().UnSchedule(this);
        }

        public void Init(float delay)
        {
            ServiceLocator.Find<UnityClock>().Schedule(delay, () => onFinished.Invoke(), this);
        }
    }
}
