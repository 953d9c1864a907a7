/*
 * Two event types that record what a purchase lacked: a ResourceType or a MegaIngredientConfig.
 * Popup_Resources sends the first through the EventManager when a purchase priced in something
 * other than gold fails.
 */
using LorviRa.Data.Configuration;
using Shop;

namespace LorviRa.Presentation
{
    public class NotEnoughResourceEvent : GameEvent
    {
        public readonly ResourceType resourceType;

        public NotEnoughResourceEvent(ResourceType resourceType)
        {
            this.resourceType = resourceType;
        }
    }

    public class NotEnoughMegaIngredientEvent : GameEvent
    {
        public readonly MegaIngredientConfig megaIngredient;

        public NotEnoughMegaIngredientEvent(MegaIngredientConfig megaIngredient)
        {
            this.megaIngredient = megaIngredient;
        }
    }
}
