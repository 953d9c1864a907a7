/*
 * Not-enough-energy popup with two panels: a generic panel that offers a rewarded video when an
 * energy ad is available, and an energy pack panel that sells a full refill for gems. Awake hides
 * both and Setup shows one. A watched ad regenerates energy once per reward unit and disables
 * further ads. A gem purchase refills up to the maximum cap and re-enables the ad, while a failed
 * purchase opens the gem shop.
 */
using UnityEngine;
using TelreTro;
using LorviRa.Presentation;
using LorviRa.Presentation.Shop.Resource;
using LorviRa;

public class Popup_Warning : GameState
{
	public RectTransform genericState;
	public RectTransform energyPackState;
	public UnityEngine.UI.Button adButton;

	/// <summary>
	/// Set only when the ad panel was shown; it decides whether closing also logs an ad popup close
	/// event.
	/// </summary>
	bool isAdPopup;

	private void Awake () {
		genericState.gameObject.SetActive (false);
		energyPackState.gameObject.SetActive (false);
	}

	public Popup_Warning Setup(){
		if (gameManager.IsEnergyAdAvailable) {
			genericState.gameObject.SetActive (true);
			isAdPopup = true;
		} else {
			energyPackState.gameObject.SetActive (true);
		}

		//Analytics
		AnalyticsManager.SendSinkResourceEventAdjust("energy", "Not_Enough_Energy", "0");
		if(isAdPopup)
			AnalyticsManager.SendAdEventAdjust(LorviRa.AnalyticsEventType.AdPopup, "energy", "null");
		return this;
	}

	public void OnAdButtonClick () {
		 
		// The loading popup stays open until the ad callback closes it, whatever the status.
		var loadingPopup = gameManager.OpenPopup<Popup_Loading>();

		gameManager.adModel.DisplayVideo(VideoAdModel.AdReason.ExtraEnergy, gameManager.videoAdConfig.provider, (status, reward) => {

			gameManager.ClosePopup(loadingPopup);

			if( status ){
				// One regeneration per reward unit; for example, reward 3 calls RegenerateEnergy
				// three times.
				for(int i = 0 ; i < reward; ++i)
					gameManager.RegenerateEnergy( () => { AnalyticsManager.SendSinkResourceEventAdjust("energy", "Ad", "1"); });
				adButton.interactable = false;
                gameManager.IsEnergyAdAvailable = false;
				// Calls the overridden Back, so a successful ad also logs a back close event.
				Back();
			}
                
		}, "Popup_NotEnoughEnergy" );
	//Analytics
		AnalyticsManager.SendLowEnergyEventAdjust(LorviRa.AnalyticsEventType.LowEnergySelect, "ad", "2");
		AnalyticsManager.SendAdEventAdjust(LorviRa.AnalyticsEventType.AdYes, "energy", "null");
	}

	public void OnEnergyRefillButtonClick () {
		// Swaps the ad panel for the energy pack panel without closing the popup.
		genericState.gameObject.SetActive (false);
		energyPackState.gameObject.SetActive (true);


		//Analytics
		AnalyticsManager.SendLowEnergyEventAdjust(LorviRa.AnalyticsEventType.LowEnergySelect, "refill", "10");
	}

	public void OnPurchaseButtonClick () {

		// Costs 10 gems. The first callback runs on success, the second when the purchase can't be
		// made.
		gameManager.shopModel.Purchase( Shop.Currency.Type.Gem, 10, () => {

			// Calls RegenerateEnergy maxEnergyCap times, once per point of the cap.
			for(int i = 0 ; i < gameManager.maxEnergyCap; ++i)
				gameManager.RegenerateEnergy(() => {});

            gameManager.IsEnergyAdAvailable = true;

			// base.Back closes the popup without the close analytics that the override sends.
			base.Back();

            //Analytics
            AnalyticsManager.SendLowEnergyEventAdjust(LorviRa.AnalyticsEventType.LowEnergyRefillSuccess, "", "10");

		}, () => {
			ServiceLocator.Find<EventManager>().Propagate (new NotEnoughResourceEvent (Shop.ResourceType.Gem), this);
			gameManager.OpenPopup<Popup_Resources> ().Setup (delegate {

			}, "Popup_EnergyPack").GoToResource (Shop.ResourceType.Gem);
            //Analytics
            AnalyticsManager.SendLowEnergyEventAdjust(LorviRa.AnalyticsEventType.LowEnergyRefillFailed, "", "10");
        }, "Purchase_Popup_Warning");
	}

	public void Close ()
	{
		base.Back ();
		//Analytics
		AnalyticsManager.SendLowEnergyEventAdjust(LorviRa.AnalyticsEventType.LowEnergyPopupClose, "button", "");
		if(isAdPopup)
			AnalyticsManager.SendAdEventAdjust(LorviRa.AnalyticsEventType.AdPopupClose, "energy", "null");
	}

	public override void Back (){
		base.Back();
		//Analytics
		AnalyticsManager.SendLowEnergyEventAdjust(LorviRa.AnalyticsEventType.LowEnergyPopupClose, "back", "");	
		if(isAdPopup)
			AnalyticsManager.SendAdEventAdjust(LorviRa.AnalyticsEventType.AdPopupClose, "energy", "null");
	}
}
