/*
 * Holds UI references for one custom table item (images, buttons, a localized price and an
 * attribute-effect panel), plus hidden per-item preview, bought and id state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableItemPresenter : Base
{
    public Image itemImg;
    public Image icon;
    public Button btn;
    public Button viewItemBtn;
    public TelreTro.LocalText priceTxt;
    public Image priceIcon;
    public GameObject attributeEffectPanel;
    public GameObject attributeEffectSample;
    public CustomTableEnum type;
    [HideInInspector] public bool isPreview;
    [HideInInspector] public bool isBought;
    [HideInInspector] public int id;
}
