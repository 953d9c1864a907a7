/*
 * Runs the PvP avatar-and-name selection screen. Start builds one icon per avatar in a horizontal
 * snap scroller. Highlighting an item scales it, and snapping to an item records its avatarId. The
 * select button opens a text input, and the submitted name is sent with that avatar id in an
 * account update request. The screen moves to the division hub when an HttpLoginEvent arrives
 * through the EventManager, which also initializes the PvpProfileManager.
 */
using System;
using Network;
using DG.Tweening;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using LorviRa.Game.PvP;
using LorviRa.Data.Configuration;

namespace LorviRa.Presentation.PvP
{
    public class State_AvatarSelection : GameState, EventListener
    {
        public AvatarSelectionIcon avatarPrefab;
        RectTransform content;
        HorizontalScrollSnap scrollSnap;
        int avatarId;
        string userName;

        void Awake()
        {
            ServiceLocator.Find<EventManager>().Register(this);
        }
        void OnDestroy()
        {
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        void Start()
        {
            content = GetComponentInChildren<ScrollRect>().content;
            scrollSnap = GetComponentInChildren<HorizontalScrollSnap>();

            var avatars = ServiceLocator.Find<AvatarDatabase>().GetAll();
            foreach (var item in avatars)
            {
                var icon = Instantiate(avatarPrefab, content);
                icon.Setup(item).transform.Scale(Vector3.one * .9f);
            }
            // Widens the content to fit its children plus three extra slots, each one icon width
            // plus 5 units. For example, 10 children at width 100 give 13 * 105 = 1365.
            content.SetAnchordWidth((content.childCount + 3) * (avatarPrefab.rectTransform.rect.width + 5));
            // The template is removed only after it has been cloned and its width read above.
            avatarPrefab.gameObject.DestroyNow();

            scrollSnap.Setup(OnHighlightItem, OnSnapItem);
            AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpNameEnter);
        }

        void OnHighlightItem(int currentItemIndex, int prevItemIndex)
        {
            var currentChild = GetItemByIndex(currentItemIndex);
            currentChild.DOScale(1,0.3f);
            // An index of -1 means there was no previous item, so only the new one is enlarged.
            if (prevItemIndex != -1)
            {
                var prevChild = GetItemByIndex(prevItemIndex);
                prevChild.DOScale(0.9f, 0.3f);
            }
        }

        void OnSnapItem(int itemIndex)
        {
            var child = GetItemByIndex(itemIndex);
            // avatarId holds the avatar of whichever item snapped last; OnSubmitAvatar sends this
            // value.
            avatarId = child.GetComponent<AvatarSelectionIcon>().GetAvatarId();
        }

        Transform GetItemByIndex(int index)
        {
            return content.GetChild(index);
        }

        // UI Event
        public void OnSelectButtonClick()
        {
            AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpAvatarSelect);

            gameManager.OpenPopup<Popup_InputText>().Setup(null, OnSubmitAvatar);
        }

        void OnSubmitAvatar(string avatarName)
        {
            userName = avatarName;
            var http = new NetworkHttpObject();
            // Nothing happens on completion here; moving on to the next state is left to OnEvent.
            http.SendUpdateAccountRequest(avatarId, userName, () =>
            {
            });
        }

        public void OnEvent(GameEvent evt, System.Object sender)
        {
            if (evt is HttpLoginEvent)
            {
                var ev = evt as HttpLoginEvent;
                ServiceLocator.Find<PvpProfileManager>().Init(ev);
                gameManager.OpenState<State_HubDivision>();
            }
        }
        public override void Back()
        {
            ServiceLocator.Find<GameStateTransitionManager>().GoToMap(true);
        }
    }
}
