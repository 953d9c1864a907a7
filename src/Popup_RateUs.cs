/*
 * Rate-us popup: the stars set a score, and Submit grants gems by that score, may open the store
 * rating request, shows a thanks notice and reports true. Later or the back key reports false.
 * Each path closes through base.Back and logs an analytics event.
 */
using LorviRa;
using LorviRa.Foundation.Base.MarketFunctionality;
using TelreTro;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup_RateUs : GameState
{
        public List<Image> stars = new List<Image>();
        public Button submitButton;
        public CanvasGroup submit;
        public Button laterButton;
        public CanvasGroup later;
        int score;
        Action<bool> callbackFunc;

        public Popup_RateUs Setup(Action<bool> callback)
        {
                this.callbackFunc = callback;

                AnalyticsManager.SendRateUsEventAdjust(AnalyticsEventType.RateUsOpen, string.Empty, string.Empty);

                return this;
        }

        public void OnClickStars(int index)
        {
                // index is the number of lit stars; e.g. 3 makes stars 0 to 2 opaque and the rest
                // transparent. Score stays 0 if no star is tapped.
                score = index;
                for (int i = 0; i < stars.Count; i++)
                {
                        if (i < index)
                                stars[i].color = new Color(1f, 1f, 1f, 1f);
                        else
                                stars[i].color = new Color(1f, 1f, 1f, 0f);
                }

                ChangeButtonStatus();
        }

        void ChangeButtonStatus()
        {
                EnableSubmitButton();
        }

        private void EnableSubmitButton()
        {
                submitButton.interactable = true;
                submit.alpha = 1f;
        }

        private void EnableLaterButton()
        {
                laterButton.interactable = true;
                later.alpha = 1f;
        }

        public void OnClickSubmit()
        {
                // Scores below 4, including 0, give 3 gems; 4 and above give 10 gems and ask the
                // market service to rate this app identifier.
                if (score < 4)
                        KitchenManager.AddGem(3, "Popup_RateUs_OnClickSubmit_ScoreLessThan4");
                else
                {
                        KitchenManager.AddGem(10, "Popup_RateUs_OnClickSubmit_ScoreMoreThan3");
                        ServiceLocator.Find<MarketFunctionalityManager>().RequestRatingFor(Application.identifier);
                }

                gameManager.OpenPopup<Popup_Notification>().Setup(KitchenManagerUtility.GetRateUsThanksMessage());
                callbackFunc(true);
                // base.Back closes directly; the overridden Back would record a Later instead.
                base.Back();

                AnalyticsManager.SendRateUsEventAdjust(AnalyticsEventType.RateUsVoting, string.Empty, score.ToString());
        }

        public void OnClickLater(int type)
        {
                callbackFunc(false);
                base.Back();

                // type 0 comes from the Later button, and any other value is logged as back.
                AnalyticsManager.SendRateUsEventAdjust(AnalyticsEventType.RateUsClose, type == 0 ? "button" : "back", score.ToString());
        }

        public override void Back()
        {
                OnClickLater(1);
        }
}
