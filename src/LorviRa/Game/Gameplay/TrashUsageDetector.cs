/*
 * Listens for trash events from construction until Destroy and counts trash use in the level
 * state, ignoring anything still raw.
 */
using System.Collections.Generic;
using LorviRa.Foundation.Base;

namespace LorviRa.Game.Gameplay
{
    public class TrashUsageDetector : EventListener, Destroyable
    {
        private LevelStateController stateController;

        public TrashUsageDetector(LevelStateController stateController)
        {
            this.stateController = stateController;
            ServiceLocator.Find<EventManager>().Register(this);
        }

        public void Destroy()
        {
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            if (evt is ConverterInputsTrashedEvent)
            {
                // A trashed converter counts once, however many inputs it held.
                IncrementTrashIfAtleasOneFoodIsNotRaw((evt as ConverterInputsTrashedEvent).inputs);
            }
            else if (evt is FoodTrashedEvent)
            {
                IncrementTrashesIfNotRaw((evt as FoodTrashedEvent).food);
            }
        }

        private void IncrementTrashesIfNotRaw(FoodConfig food)
        {
            // A single trashed food counts only when its state isn't Raw.
            if (food.state != FoodConfig.State.Raw)
            {
                stateController.IncrementTrashes();
            }
        }

        private void IncrementTrashIfAtleasOneFoodIsNotRaw(List<FoodConfig> inputs)
        {
            // One raw and two non-raw inputs add 1; an all-raw or empty list adds nothing.
            foreach (FoodConfig input in inputs)
            {
                if (input.state != FoodConfig.State.Raw)
                {
                    stateController.IncrementTrashes();
                    break;
                }
            }
        }
    }
}
