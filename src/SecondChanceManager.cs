/*
 * Supplies the retry offered after a lost level. SecondChance pairs a requirement type and amount
 * with a Command attached later. The manager counts lost stages from events. Init, which must run
 * before GetSecondChance, resets that count and builds one instance per requirement plus two
 * restart commands bound to the in-game state. GetSecondChance tunes those commands by star rating
 * and attaches the one matching the level's closing condition to the gem offer.
 */
using LorviRa.Game.Gameplay;
using TelreTro;

public class SecondChance
{
        public readonly RequirementType requirementType;
        public readonly int amount;
        /// <summary>
        /// Set through Setup; for the gem instance it is replaced on each GetSecondChance call.
        /// </summary>
        public Command command;

        public SecondChance(RequirementType requirementType, int amount)
        {
                this.requirementType = requirementType;
                this.amount = amount;
        }

        public void Setup(Command action)
        {
                this.command = action;
        }

        public enum RequirementType
        {
                Ad,
                Gem,
                Upgrade
        }
}

public class SecondChanceManager : Service, EventListener
{
        /// <summary>
        /// Number of lost stages since the last Init.
        /// </summary>
        private int lostNumber = 0;
        private readonly Game gameManager;

        private SecondChance AdSecondChance;
        private SecondChance GemSecondChance;
        private SecondChance upgradeSecondChance;

        private RestartGameWithExtraTimeCommand timeCommand;
        private RestartGameWithExtraCustomerCommand customerCommand;

        private State_InGame gameState;

        public SecondChanceManager(Game gameManager)
        {
                ServiceLocator.Find<EventManager>().Register(this);
                this.gameManager = gameManager;
        }

        public void Init(State_InGame gameState)
        {
                this.gameState = gameState;

                this.lostNumber = 0;
                this.AdSecondChance = new SecondChance(SecondChance.RequirementType.Ad, 0);
                // The gem retry costs 3; Popup_SecondChance charges the same fixed 3.
                this.GemSecondChance = new SecondChance(SecondChance.RequirementType.Gem, 3);
                this.upgradeSecondChance = new SecondChance(SecondChance.RequirementType.Upgrade, 0);

                timeCommand = new RestartGameWithExtraTimeCommand(gameState, 30);
                customerCommand = new RestartGameWithExtraCustomerCommand(gameState, 3);
        }

        public bool HasSecondChance()
        {
                // True only after exactly one loss; a second loss makes it false again.
                return lostNumber == 1;
        }

        public SecondChance GetSecondChance(int star)
        {
                // Star 0, 1 and 2 give 30, 25 and 20 extra seconds and 3 customers; any other star
                // keeps the values from the previous call or from Init.
                switch (star)
                {
                        case 0:
                                timeCommand.SetExtraTime(30);
                                customerCommand.SetExtraCustomer(3);
                                break;
                        case 1:
                                timeCommand.SetExtraTime(25);
                                customerCommand.SetExtraCustomer(3);
                                break;
                        case 2:
                                timeCommand.SetExtraTime(20);
                                customerCommand.SetExtraCustomer(3);
                                break;
                }

                // Levels closed by a timer get extra time and others get extra customers; the same
                // GemSecondChance instance is returned each time with its command swapped.
                if (gameState.closingController.HasConditionChecker<TimeClosingConditionChecker>())
                        GemSecondChance.Setup(timeCommand);
                else
                        GemSecondChance.Setup(customerCommand);

                return GemSecondChance;
        }

        public void OnEvent(GameEvent evt, object sender)
        {
                // Only lost stages count; wins leave lostNumber unchanged.
                if (evt is StageFinishEvent && !(evt.As<StageFinishEvent>().winState))
                        lostNumber++;
        }

        public class RestartGameWithExtraTimeCommand : Command
        {
                State_InGame gameState;
                private int extraTime;

                public RestartGameWithExtraTimeCommand(State_InGame gameState, int extraTime)
                {
                        this.gameState = gameState;
                        this.extraTime = extraTime;
                }

                public void SetExtraTime(int extraTime)
                {
                        this.extraTime = extraTime;
                }

                public int ExtraTime()
                {
                        return extraTime;
                }

                public void Execute()
                {
                        // Reads extraTime at execution, so a later SetExtraTime changes what an
                        // already attached command grants.
                        gameState.RestartGameWithExtraTime(extraTime);
                }
        }

        public class RestartGameWithExtraCustomerCommand : Command
        {
                State_InGame gameState;
                private int extraCustomer;

                public RestartGameWithExtraCustomerCommand(State_InGame gameState, int extraCustomer)
                {
                        this.gameState = gameState;
                        this.extraCustomer = extraCustomer;
                }

                public void SetExtraCustomer(int extraCustomer)
                {
                        this.extraCustomer = extraCustomer;
                }

                public int ExtraCustomer()
                {
                        return extraCustomer;
                }

                public void Execute()
                {
                        // Restarts with the customer count current at execution time.
                        gameState.RestartGameWithExtraCustomer(extraCustomer);
                }
        }
}
