using LorviRa.Foundation.Base.Logging;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Foundation.Unity.Logging
{
    /// <summary>
    /// The InGameMessageLogger of a service container: prints each message to the log and shows it
    /// on its label for displayDuration seconds; a newer message replaces the one shown.
    /// </summary>
    public class UnityInGameMessageLogger : MonoBehaviour, InGameMessageLogger
    {
        public Text messageLabel;
        public float displayDuration = 3f;

        public void Log(string message)
        {
            Debug.Log("[Message] " + message);
            if (messageLabel == null)
            {
                return;
            }
            messageLabel.text = message;
            messageLabel.gameObject.SetActive(true);
            CancelInvoke(nameof(Hide));
            Invoke(nameof(Hide), displayDuration);
        }

        private void Hide()
        {
            messageLabel.gameObject.SetActive(false);
        }
    }
}
