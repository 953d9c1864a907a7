/*
 * A popup that either asks the market functionality manager for a page visit or closes through
 * Back; Setup only returns itself.
 */
using TelreTro;
using UnityEngine;
using LorviRa.Foundation.Base.MarketFunctionality;

public class Popup_ForceUpdate : GameState
{
    public Popup_ForceUpdate Setup()
    {

        return this;
    }

    public void OnClickOk()
    {
        Back();
    }

    public void OnClickUpdate()
    {
        SceneServices.marketFunctionalityManager.RequestVisitPage();
    }
}
