/*
 * Listens for KitchenLostFocusEvent and passes its focus flag to ChangeKitchenBlurStatus. It
 * registers with the EventManager on Awake and unregisters on destroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KitchenBlurer : Base, EventListener
{
    [SerializeField] private Image kitchenBlur;


    void Awake()
    {
        ServiceLocator.Find<EventManager>().Register(this);
    }
    public void OnEvent(GameEvent evt, object sender)
    {
        if (evt is KitchenLostFocusEvent)
        {
            ChangeKitchenBlurStatus(evt.As<KitchenLostFocusEvent>().focusStatus);
        }
    }

    private void ChangeKitchenBlurStatus(bool focusStatus)
    {
    }

    void OnDestroy()
    {
        ServiceLocator.Find<EventManager>().UnRegister(this);
    }
}
