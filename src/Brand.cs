/*
 * Brand asset with an icon and two names; DisplayName returns displayName_en when
 * LocalizationService.IsEnglish is set, else displayName.
 */
using TelreTro;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Items/Brand")]
public class Brand : ScriptableObject
{
    public Sprite icon;

    [PersianPreview] public string displayName = string.Empty;

    public string displayName_en = string.Empty;

    public string DisplayName => LocalizationService.IsEnglish ? this.displayName_en : this.displayName;
}
