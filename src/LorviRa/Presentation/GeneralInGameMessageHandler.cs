/*
 * Listens on the EventManager from Start until OnDestroy and turns shortage events into in-game
 * log messages. Resource and mega ingredient shortages share one localized format string. It is
 * filled with the resource type's text or the ingredient's display name. Other events are ignored.
 */
using LorviRa.Foundation.Base;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Game;
using LorviRa.Presentation;
using TelreTro;
using UnityEngine;

namespace LorviRa.Presentation
{
	public class GeneralInGameMessageHandler : MonoBehaviour, EventListener
	{
		private void Start()
		{
			ServiceLocator.Find<EventManager>().Register(this);
		}

		private void OnDestroy()
		{
			ServiceLocator.Find<EventManager>().UnRegister(this);
		}

		public void OnEvent(GameEvent evt, object sender)
		{
			if (evt is NotEnoughResourceEvent)
			{
				ServiceLocator.Find<InGameMessageLogger>().Log(string.Format(LocalizationService.Get(111400), ResourceTypeStringifier.Stringify(evt.As<NotEnoughResourceEvent>().resourceType)));
			}
			else if (evt is NotEnoughMegaIngredientEvent)
			{
				ServiceLocator.Find<InGameMessageLogger>().Log(string.Format(LocalizationService.Get(111400), evt.As<NotEnoughMegaIngredientEvent>().megaIngredient.DisplayName));
			}
		}
	}
}
