/*
 * Shows the PvP match result with the player on the left and the opponent on the right. Setup
 * reads the match and both profiles from PvpProfileManager and picks each side's animation from
 * that side's point of view. It then moves a dark background and plays particles depending on the
 * winner id. Continue and Back both open the division hub.
 */
using LorviRa;
using LorviRa.Game.PvP;
using LorviRa.Presentation.PvP;
using Network;
using TelreTro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class State_PvpResult : GameState
{
        public PvpResultCenterObject resultCenterObject;
        public PvpResultUserData leftUserData;
        public PvpResultUserData rightUserData;
        public Image darkBackground;
        public List<ParticleSystem> particles;

        public void Setup(HttpPvpResultEvent data)
        {
                PvpProfileManager profileModel = ServiceLocator.Find<PvpProfileManager>();

                PvpMatchData matchModel   = profileModel.GetPvpMatchData();
                PvpBaseProfileData userModel  = profileModel.GetUserProfileData();
                PvpBaseProfileData opponentModel   = profileModel.GetOpponentProfileData();

                // The left side uses the player's view and the right side the reversed view, so a
                // player win plays "2" on the left and "3" on the right.
                string animationName = GetAnimationName(userModel, opponentModel, data.winnerId);

                resultCenterObject.Init(data, animationName);
                leftUserData.Init(animationName, userModel, matchModel.selectedPowerUps, matchModel.selectedPremiumIngredients);
                rightUserData.Init(GetAnimationName(opponentModel, userModel, data.winnerId), opponentModel, matchModel.opponentSelectedPowerUps, matchModel.opponentSelectedPremiumIngredients);

                SetDarkBackgroundPositionAndEvents(data);
                PlayParticles(data);
        }

        public void OnClickContinue()
        {
                // Continue also logs a confirmation event; Back opens the hub without it.
                AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpResultConfirm);
                gameManager.OpenState<State_HubDivision>();
        }

        public override void Back()
        {
                gameManager.OpenState<State_HubDivision>();
        }

        void SetDarkBackgroundPositionAndEvents(HttpPvpResultEvent data)
        {
                // A left win places the background at x 266 and logs the win and first-win events;
                // a right win places it at x -266 with a loss event; any other winner id hides it.
                if (data.winnerId == leftUserData.UserId)
                {
                        darkBackground.gameObject.GetRectTransform().localPosition = new Vector3(266f, 0f, 0f);
                        AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpResultWinPopup);
                        AnalyticsManager.SendFirstTimeEventAdjust(AnalyticsEventType.FirstPvpWin);
                }
                else if (data.winnerId == rightUserData.UserId)
                {
                        darkBackground.gameObject.GetRectTransform().localPosition = new Vector3(-266f, 0f, 0f);
                        AnalyticsManager.SendPvpEventAdjust(AnalyticsEventType.PvpResultLose);
                }
                else
                        darkBackground.gameObject.SetActive(false);
        }

        void PlayParticles(HttpPvpResultEvent data)
        {
                // Particles play only when the left side, the player, wins.
                if (data.winnerId == leftUserData.UserId)
                {
                        foreach (ParticleSystem particle in particles)
                        {
                                particle.Play();
                        }
                }
        }

        string GetAnimationName(PvpBaseProfileData userData, PvpBaseProfileData anotherUserData, string winnerId)
        {
                // "2" when userData won, "3" when the other user won, "1" when the winner id
                // matches neither.
                if (winnerId == userData.UserId)
                        return "2";

                if (winnerId == anotherUserData.UserId)
                        return "3";

                return "1";
        }
}
