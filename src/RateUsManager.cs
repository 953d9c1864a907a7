/*
 * Decides when to queue a rate-us notification and stores the player's answer in PlayerPrefsEx. It
 * listens to events only while the game is unrated, and ignores them once the popup has been
 * answered this session. Stage finishes and level-ups post a RateUsNotification depending on how
 * many times the player chose Later. CheckForRateUsPresentation turns a pending notification into
 * the popup, and RateUsResult saves the answer.
 */
using TelreTro;
using System;

public class RateUsManager : EventListener
{
        bool isGameRated;
        bool isRateUsSeenInSession;
        int rateUsLaterNumber;
        readonly Game gameManager;

        public RateUsManager(Game gameManager)
        {
                // Stored as 1 once rated; when already rated, no listener is registered and the
                // Later count stays 0.
                this.isGameRated = PlayerPrefsEx.GetInt("RateUsStatus", 0) == 1 ? true : false;
                if (!isGameRated)
                {
                        ServiceLocator.Find<EventManager>().Register(this);
                        rateUsLaterNumber = PlayerPrefsEx.GetInt("RateUsLaterNumber", 0);
                }
                this.gameManager = gameManager;
        }

        public void OnEvent(GameEvent evt, object sender)
        {
                if (isRateUsSeenInSession)
                        return;

                if (evt is StageFinishEvent)
                        CheckForRateUsByStageFinish(evt.As<StageFinishEvent>());
                else if (evt is UserLevelUpEvent)
                        CheckForRateUsByUserLevelUp();
        }

        private void CheckForRateUsByStageFinish(StageFinishEvent evt)
        {
                // Never chose Later: prompt after a VIP stage; once: after any won stage; twice or
                // more: after VIP stages again.
                if (rateUsLaterNumber == 0 && evt.levelType == LevelConfig.Type.VIP)
                        ServiceLocator.Find<GameNotificationCenter>().Notify(GameNotificationTags.RateUsNotification);
                else if (rateUsLaterNumber == 1 && evt.winState)
                        ServiceLocator.Find<GameNotificationCenter>().Notify(GameNotificationTags.RateUsNotification);
                else if (rateUsLaterNumber >= 2 && evt.levelType == LevelConfig.Type.VIP)
                        ServiceLocator.Find<GameNotificationCenter>().Notify(GameNotificationTags.RateUsNotification);
        }

        private void CheckForRateUsByUserLevelUp()
        {
                // Level-ups prompt only after at least one Later, and only if no prompt is already
                // pending; the branch for 1 and the branch for 2 or more act the same.
                if (rateUsLaterNumber == 0)
                        return;

                if (rateUsLaterNumber == 1 && !ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.RateUsNotification))
                        ServiceLocator.Find<GameNotificationCenter>().Notify(GameNotificationTags.RateUsNotification);
                else if (rateUsLaterNumber >= 2 && !ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.RateUsNotification))
                        ServiceLocator.Find<GameNotificationCenter>().Notify(GameNotificationTags.RateUsNotification);
        }

        public void CheckForRateUsPresentation(Action onFinished)
        {
                if (ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.RateUsNotification))
                {
                        // Consumes the notification right away so it shows once; onFinished runs
                        // after the player answers, or immediately when nothing is pending.
                        gameManager.OpenPopup<Popup_RateUs>().Setup((bool status) => { RateUsResult(status); onFinished(); });
                        ServiceLocator.Find<GameNotificationCenter>().Consume(GameNotificationTags.RateUsNotification);
                }
                else
                        onFinished();
        }

        public void ShowRateUs(Action callback)
        {
                // Opens the popup whether or not a notification is pending.
                gameManager.OpenPopup<Popup_RateUs>().Setup((bool status) => { RateUsResult(status); callback(); });
                ServiceLocator.Find<GameNotificationCenter>().Consume(GameNotificationTags.RateUsNotification);
        }

        private void RateUsResult(bool status)
        {
                // Blocks further prompts for the rest of the session, whatever the answer.
                this.isRateUsSeenInSession = true;

                if (status)
                        PlayerPrefsEx.SetInt("RateUsStatus", 1);
                else
                {
                        // Each Later moves the player to the next rule in
                        // CheckForRateUsByStageFinish.
                        rateUsLaterNumber++;
                        PlayerPrefsEx.SetInt("RateUsLaterNumber", rateUsLaterNumber);
                }
        }

        public bool IsGameRated()
        {
                // Reads the stored flag on each call rather than the cached field, so a rating
                // made this session is reflected.
                return PlayerPrefsEx.GetInt("RateUsStatus", 0) == 1 ? true : false;
        }

        ~RateUsManager()
        {
                ServiceLocator.Find<EventManager>().UnRegister(this);
        }
}
