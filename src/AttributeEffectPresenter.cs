/*
 * Holds references to a localized text and an icon image, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttributeEffectPresenter : Base
{
    public TelreTro.LocalText text;
    public Image icon;
}
