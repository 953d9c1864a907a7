/*
 * Plays a countdown warning near the end of a timed PvP match. Setup takes the match length from
 * the game state's time closing condition and finds the on-screen condition label. Each Update
 * then compares the remaining time with startRemainingTime. Once that point is reached, it starts
 * looping tweens on the label and the counter, and it keeps the counter text current until Stop
 * clears isActive.
 */
using LorviRa.Game.Gameplay;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TelreTro;

namespace LorviRa.Presentation.PvP
{
    public class MatchEndTimerPresentationController : MonoBehaviour
    {
        public float startRemainingTime;
        public float effectDuration;
        public LocalText counter;

        State_InGamePvp gameState;
        InGameConditionPresenter timeConditionPresenter;
        float matchDuration;
        bool isEffectStarted;

        bool isActive;

        public void Setup(State_InGamePvp gameState)
        {
            isActive = true;
            this.gameState = gameState;
            counter.gameObject.SetActive(false);

            var conditions = gameState.closingController.ConditionCheckers();
            foreach(var condition in conditions) {
                if(condition is TimeClosingConditionChecker) {
                    // If several time checkers exist, the last one wins. With none, matchDuration
                    // stays 0, and any non-negative startRemainingTime starts the effect on the
                    // first Update.
                    matchDuration = condition.As<TimeClosingConditionChecker>().GetCap();
                }
            }

            timeConditionPresenter = gameState.gameObject.GetComponentInChildren<InGameConditionPresenter>();
        }

        public void Stop()
        {
            isActive = false;
            gameObject.SetActive(false);
        }

        void Update()
        {
            if(!isActive) {
                return;
            }

            float remainingTime = matchDuration - gameState.stateController.elapsedTime.Value();

            if(remainingTime <= startRemainingTime && !isEffectStarted) {
                // isEffectStarted is never reset, even by Setup, so the effect plays at most once
                // per component.
                isEffectStarted = true;
                counter.gameObject.SetActive(true);
                timeConditionPresenter.conditionLabel.GetComponent<Text>().DOColor(Color.red, effectDuration).SetLoops(LoopAmount(), LoopType.Yoyo);
                timeConditionPresenter.conditionLabel.transform.DOScale(1.5f, effectDuration).SetLoops(LoopAmount(), LoopType.Yoyo);
                counter.target.DOFade(0, 1).SetLoops(LoopAmount(), LoopType.Restart);
                counter.transform.DOScale(1.5f, 1).SetLoops(LoopAmount(), LoopType.Restart);
            }

            if(isEffectStarted) {
                // Shows whole seconds rounded down, so 4.7 seconds left displays 4.
                counter.SetText(Mathf.FloorToInt(remainingTime).ToString());
            }
        }

        int LoopAmount()
        {
            // One loop per remaining second plus one, truncated: a startRemainingTime of 10 gives
            // 11 loops and 5.5 gives 6. This makes the one-second counter tweens last about as
            // long as the countdown.
            return (int)(startRemainingTime + 1);
        }
    }
}
