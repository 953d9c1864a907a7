/*
 * Listens on the event manager from construction until Destroy. For each FoodBurnedEvent it
 * receives, it adds one to the level's burned-food count; all other events are ignored.
 */
using LorviRa.Foundation.Base;

namespace LorviRa.Game.Gameplay
{
    public class FoodBurnedEvent : GameEvent
    {
        public readonly FoodConfig food;

        public FoodBurnedEvent(FoodConfig food)
        {
            this.food = food;
        }
    }

    public class FoodBurningDetector : EventListener, Destroyable
    {
        private LevelStateController stateController;

        public FoodBurningDetector(LevelStateController stateController)
        {
            this.stateController = stateController;
            ServiceLocator.Find<EventManager>().Register(this);
        }

        /// <summary>
        /// Must be called to stop counting, since the constructor registered this object with the
        /// shared event manager.
        /// </summary>
        public void Destroy()
        {
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            if (evt is FoodBurnedEvent)
            {
                stateController.IncrementBurnedFood();
            }
        }
    }
}
