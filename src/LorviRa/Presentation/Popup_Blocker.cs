/*
 * A popup state whose image alpha is set in Setup and whose Back does nothing, so back navigation
 * does not dismiss it.
 */
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation {
    public class Popup_Blocker : GameState
    {
        public Image image;

        public Popup_Blocker Setup(float alpha) {
            var col = image.color;
            col.a = alpha;
            image.color = col;

            return this;
        }

        public override void Back()
        {

        }
    }
}
