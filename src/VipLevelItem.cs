/*
 * Fills a VIP row's image and localized name text, then returns itself so calls can be chained.
 */
using LorviRa;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

public class VipLevelItem : Base
{
    public Image vipImage;
    public LocalText vipName;

    public VipLevelItem Setup(Sprite image, string name)
    {
        vipImage.sprite = image == null ? null : image;
        vipName.SetText(name);
        return this;
    }
}
