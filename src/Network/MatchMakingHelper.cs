/*
 * Runs match making through a list of parameter steps. It moves to the next step when a step fails
 * or times out, and reports failure after the last step. Each attempt schedules a timeout on the
 * Unity clock keyed by this instance, and success or a retry cancels that timeout before going on.
 */
using System;
using System.Collections.Generic;
using LorviRa.Foundation.Unity;
using UnityEngine;

namespace Network
{
    public class MatchMakingHelper
    {
        #region Fields

        private RealtimeServer realtimeServer;
        private List<MatchMakingParamtersData> matchMakingSteps;
        private Action<string> onSuccess;
        private Action onFailure;

        #endregion

        #region Methods
        
        public MatchMakingHelper(RealtimeServer realtimeServer, List<MatchMakingParamtersData> matchMakingSteps,
            Action<string> onSuccess, Action onFailure)
        {
            this.realtimeServer = realtimeServer;
            this.matchMakingSteps = matchMakingSteps;
            this.onSuccess = onSuccess;
            this.onFailure = onFailure;
        }

        public void Start()
        {
            MatchMakeForStep(0);
        }

        public void MatchMakeForStep(int step)
        {
            ServiceLocator.Find<UnityClock>().UnSchedule(this);
            // Stepping past the end, for example step 3 of three steps, calls onFailure; with an
            // empty list, Start fails at once.
            if (step == matchMakingSteps.Count)
            {
                onFailure();
                return;
            }

            Debug.LogFormat("Retry match making for step {0}", step);
            // The timeout and the server's failure callback both advance to the next step through
            // Retry.
            ServiceLocator.Find<UnityClock>().Schedule(matchMakingSteps[step].timeoutDuration, () => Retry(step + 1), this);
            realtimeServer.StartMatchMaking(matchMakingSteps[step], OnSuccess, () => Retry(step + 1));
        }

        private void OnSuccess(string matchId)
        {
            ServiceLocator.Find<UnityClock>().UnSchedule(this);
            Debug.LogFormat("Match made with id {0}", matchId);
            onSuccess(matchId);
        }

        private void Retry(int nextStep)
        {
            ServiceLocator.Find<UnityClock>().UnSchedule(this);
            // Leaving the match and pool ends the previous step's search before the next step
            // starts.
            realtimeServer.LeaveMatchAndPool();
            MatchMakeForStep(nextStep);
        }
        
        #endregion
    }
}
