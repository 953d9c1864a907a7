using UnityEngine;
using UnityEngine.UI;

namespace TelreTro
{
    /// <summary>
    /// A label over the UI Text on its own object. SetText shows an already localized string;
    /// SetFormatetText fills the label's own template (the text the label had when it was
    /// created) with its arguments.
    /// </summary>
    public class LocalText : Base
    {
        private Text label;
        private string template;

        public Text target
        {
            get
            {
                Init();
                return label;
            }
        }

        private void Awake()
        {
            Init();
        }

        public void SetText(string text)
        {
            target.text = text;
        }

        /// <summary>
        /// Example: template "{0}/{1}" with (3, 10) shows "3/10". A label without a template shows
        /// the arguments separated by spaces.
        /// </summary>
        public void SetFormatetText(params object[] args)
        {
            target.text = string.IsNullOrEmpty(template) ? string.Join(" ", args) : string.Format(template, args);
        }

        private void Init()
        {
            if (label != null)
            {
                return;
            }
            label = GetComponent<Text>();
            if (label == null)
            {
                label = gameObject.AddComponent<Text>();
            }
            template = label.text ?? string.Empty;
        }
    }
}
