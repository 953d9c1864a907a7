/*
 * Awake has ConfigurationManager configure this component and then shows one random entry of hints
 * on the sibling LocalText. SetHints is the only setter shown, so hints must be filled before the
 * pick.
 */
using System.Collections.Generic;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Utiltiy.Base;
using TelreTro;
using UnityEngine;

namespace LorviRa.Presentation
{
    [RequireComponent(typeof(LocalText))]
    public class LoadingScreenHintHandler : MonoBehaviour
    {
        private List<string> hints;

        private void Awake()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
            this.GetComponent<LocalText>().SetText(this.hints.RandomElement());
        }

        public void SetHints(List<string> hints)
        {
            this.hints = hints;
        }
    }
}
