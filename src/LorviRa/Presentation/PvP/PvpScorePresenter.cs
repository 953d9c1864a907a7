/*
 * Shows the user's and the opponent's PvP names, avatars and running scores, and fires one of two
 * UnityEvents depending on who leads. Setup must be called first. It stores the
 * LevelStateController, subscribes to its totalCoins so each change updates the user label, fills
 * both profiles and registers with the EventManager. The opponent score is kept here and grows
 * with each RealTimeDeliverEvent that OnEvent receives. Each of those events also spawns a
 * delivery presenter for the delivered recipe.
 */
using LorviRa.Game.Gameplay;
using LorviRa.Game.PvP;
using Network;
using TelreTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{

    public class PvpScorePresenter : MonoBehaviour, EventListener
    {
        public OpponentDeliveryPresenter opponentDeliveryPresenterPrefab;

        [Header("User")]
        public LocalText userName;
        public Image userIcon;
        public LocalText userScoreLabel;

        [Header("Opponent")]
        public LocalText opponentName;
        public Image opponentIcon;
        public LocalText opponentScoreLabel;
        public Transform opponentDeliveryPosition;
        [Header("Unity Events")]
        public UnityEvent onUserLeading;
        public UnityEvent onOpponentLeading;
        /// <summary>
        /// The opponent's running total. It starts at zero and grows by the three score parts of
        /// each RealTimeDeliverEvent.
        /// </summary>
        int opponentScore = 0;

        private LevelStateController stateController;

        int UserScore
        {
            // Read live from the level's coin total rather than cached, so CheckWhoseLeading
            // compares against the current value.
            get { return stateController.totalCoins.Value(); }
        }

        public PvpScorePresenter Setup(LevelStateController stateController)
        {
            this.stateController = stateController;
            stateController.totalCoins.AddListener(UpdateUserScore);
            SetupProfiles();
            ServiceLocator.Find<EventManager>().Register(this);
            return this;
        }

        void OnDestroy()
        {
            // Removes the listener added in Setup so events stop reaching a destroyed presenter.
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        void SetupProfiles()
        {
            PvpBaseProfileData userDataProfile = ServiceLocator.Find<PvpProfileManager>().GetUserProfileData();
            userName.SetText(userDataProfile.UserName);
            userIcon.sprite = ServiceLocator.Find<AvatarDatabase>().GetById(userDataProfile.AvatarId).portrait;
            userScoreLabel.SetText("0");
            PvpBaseProfileData opponentDataProfile = ServiceLocator.Find<PvpProfileManager>().GetOpponentProfileData();
            opponentName.SetText(opponentDataProfile.UserName);
            opponentIcon.sprite = ServiceLocator.Find<AvatarDatabase>().GetById(opponentDataProfile.AvatarId).portrait;
            opponentScoreLabel.SetText("0");
        }

        void UpdateUserScore(int score)
        {
            userScoreLabel.SetText(score.ToString());
            CheckWhoseLeading();
        }

        void UpdateOpponentScore(RealTimeDeliverEvent data)
        {
            // For example, base 50, tips 10 and premium 5 add 65 to the total.
            opponentScore += data.scoreBase + data.scoreTips + data.scorePremiumIngredient;
            opponentScoreLabel.SetText(opponentScore.ToString());
            OpponentDeliveryPresenter.Instantiate(opponentDeliveryPresenterPrefab, opponentDeliveryPosition).Setup(ServiceLocator.Find<RecipeDatabase>().Find(data.recipeId));
            CheckWhoseLeading();
        }

        void CheckWhoseLeading()
        {
            // Ties go to the user, so at 0 to 0 onUserLeading fires.
            if (UserScore >= opponentScore)
                onUserLeading.Invoke();
            else
                onOpponentLeading.Invoke();
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            if (evt is RealTimeDeliverEvent)
            {
                UpdateOpponentScore(evt as RealTimeDeliverEvent);
            }
        }
    }

}
