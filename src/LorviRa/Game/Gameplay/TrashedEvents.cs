/*
 * Events raised when food is thrown away, either a converter's whole input list or one food; the
 * shared base lets listeners treat both as trash events.
 */
using System.Collections.Generic;

namespace LorviRa.Game.Gameplay
{
    public abstract class TrashedEvent:GameEvent
    {
        protected TrashedEvent()
        {
        }
    }

    public class ConverterInputsTrashedEvent : TrashedEvent
    {
        public readonly List<FoodConfig> inputs;

        public ConverterInputsTrashedEvent(List<FoodConfig> inputs)
        {
            this.inputs = inputs;
        }

        public override string ToString()
        {
            // Joins the English display names, each followed by an underscore, so foods A and B
            // give A_B_.
            string s = string.Empty;
            foreach (FoodConfig foodConfig in inputs)
            {
                s += foodConfig.displayName_en + "_";
            }

            return s;
        }
    }

    public class FoodTrashedEvent : TrashedEvent
    {
        public readonly FoodConfig food;

        public FoodTrashedEvent(FoodConfig food)
        {
            this.food = food;
        }
    }
}
