/*
 * Modal waiting popup with a message and an optional cancel button, which is shown only when both
 * a cancel callback and the button are present.
 */
using LorviRa.Game.PvP;
using Network;
using TelreTro;

namespace LorviRa.Presentation.PvP
{
  public class Popup_PvpWaiting : GameState
  {
    public LocalText messageLabel;
    public UnityEngine.GameObject cancelButton;

    private System.Action cancelCallback;

    public Popup_PvpWaiting Setup(string message, System.Action cancelCallback = null)
    {
      messageLabel.SetText(message);
      this.cancelCallback = cancelCallback;

      if (cancelCallback != null && cancelButton != null)
      {
        cancelButton.SetActive(true);
      }
      return this;
    }

    /// <summary>
    /// Empty, so the generic Back does nothing; ClosePopup is the way out, through the game
    /// manager.
    /// </summary>
    public override void Back()
    {
      
    }
    
    public void ClosePopup()
    {
      Base.gameManager.Back(this);
    }

    public void OnClickCancelButton()
    {
      if (cancelCallback != null)
      {
        cancelCallback();
      }
    }
  }
}
