using UnityEngine;
using UnityEngine.UI;

namespace TelreTro
{
    /// <summary>
    /// A label over a UI Text. SetText shows an already localized string; SetFormatetText fills
    /// the label's own template (the text the label had when it was created) with its arguments.
    /// </summary>
    public class LocalText : Base
    {
        public Text target;

        private string template;

        private void Awake()
        {
            Init();
        }

        public void SetText(string text)
        {
            Init();
            target.text = text;
        }

        /// <summary>
        /// Example: template "{0}/{1}" with (3, 10) shows "3/10". A label without a template shows
        /// the arguments separated by spaces.
        /// </summary>
        public void SetFormatetText(params object[] args)
        {
            Init();
            target.text = string.IsNullOrEmpty(template) ? string.Join(" ", args) : string.Format(template, args);
        }

        private void Init()
        {
            if (template != null)
            {
                return;
            }
            if (target == null)
            {
                target = GetComponent<Text>();
                if (target == null)
                {
                    target = gameObject.AddComponent<Text>();
                }
            }
            template = target.text ?? string.Empty;
        }
    }
}
