/*
 * Shop package that grants several items at once. Apply grants each entry of items in list order
 * with the same event type, so an empty list grants nothing. The SKU comes from a serialized
 * field.
 */
using LorviRa;
using LorviRa.Game;
using TelreTro;
using UnityEngine;

namespace Shop
{
	[CreateAssetMenu(menuName = "Game/Shop/Bundle Package")]
	public class BundleShopItem : ShopItemConfig, IShopHandler
	{
		public System.Collections.Generic.List<GrantableItemInfo> items;

        [Space(10)]
        [SerializeField]
        string sku;
        public override string Sku => sku;
        public override void Apply(string sinkAndSourceEventType)
        {
            foreach (var item in items)
            {
                item.Grant(sinkAndSourceEventType);
            }
        }
    }
}
