/*
 * Tests the resource shop and the equipment shop on a started game: a gem-priced bundle,
 * real-money packs through the store bridge, convertor upgrades paid with gold or gems, and a
 * special convertor. Each test sets the player's balance directly, then calls the popups' own buy
 * or equip methods. When a purchase cannot be paid, the resource shop opens or moves to the
 * section for the missing currency, and ScrolledTo reads the scroll content's position to tell
 * which.
 */
using System.Linq;
using LorviRa.Presentation;
using LorviRa.Presentation.Shop.Resource;
using TelreTro;
using UnityEngine;
using Xunit;
using Commands = TelreTro.Console.Commands;

namespace Kitchen.Tests
{
    public class ShopTests
    {
        // Where the resource shop's sections sit in its scroll view (Popup_Resources.json).
        private const float GemPacks = 800, GoldPacks = 1200;

        private static Popup_Resources OpenResourceShop(Game game)
        {
            // Opens with a callback that does nothing and "Map" as its second argument.
            return game.OpenPopup<Popup_Resources>().Setup(res => { }, "Map");
        }

        private static State_Shop OpenEquipmentShop(Game game)
        {
            // The tutorial is skipped first, then the transition manager goes to the shop, with 2
            // seconds for the state to change.
            Commands.Run("tutorial", "skip", new string[0]);
            ServiceLocator.Find<GameStateTransitionManager>().GoToShop();
            GameRun.Wait(2);
            return Assert.IsType<State_Shop>(game.CurrentState);
        }

        /// <summary>The first convertor cell: the pan, whose upgrades come first in the shop.</summary>
        private static Popup_NormalConverterUpgrade OpenPanUpgrade(Game game, State_Shop shop)
        {
            shop.GetComponentsInChildren<ShopItemConvertorItemPresenter>().First().OnClick();
            return game.GetPopupInstance<Popup_NormalConverterUpgrade>();
        }

        private static float ScrolledTo(Popup_Resources shop)
        {
            // The wait lets the scroll finish moving before its position is read.
            GameRun.Wait(0.2f);
            return shop.scrollRect.content.localPosition.y;
        }

        [Fact]
        public void AGemPricedBundleIsBoughtFromTheBalanceAndRefusedWhenTheGemsRunShort()
        {
            var game = GameRun.Start();
            // With 25 gems, one purchase leaves 5 and adds 2500 gold. The second is refused,
            // changes nothing and scrolls to the gem packs.
            game.player.SetTotalGem(25, "Test");
            int gold = game.player.totalCoins;
            var shop = OpenResourceShop(game);
            var bundle = shop.GetComponentsInChildren<ShopBundleIcon>().Single();

            bundle.OnClickBuyButton();
            Assert.Equal(5, game.player.totalGems);
            Assert.Equal(gold + 2500, game.player.totalCoins);

            bundle.OnClickBuyButton();
            Assert.Equal(5, game.player.totalGems);
            Assert.Equal(gold + 2500, game.player.totalCoins);
            Assert.Equal(GemPacks, ScrolledTo(shop));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ARealMoneyPackFailsWhenTheStoreDoesNotPay(bool storeInstalled)
        {
            var game = GameRun.Start();
            // The flag is static and outlives the test, so finally puts it back to false.
            BazaarBridge.StandInStoreInstalled = storeInstalled;
            try
            {
                var shop = OpenResourceShop(game);
                var gemPack = shop.gemPacksContent.GetComponentsInChildren<ShopPackResourceItemIcon>().First();
                // The first gem pack has a real-money price, so buying it goes through the store.
                Assert.Equal(global::Shop.Currency.Type.RealMoney, gemPack.data.mainPrice.type);

                gemPack.OnClickBuyButton();

                // A failed purchase scrolls to the gold packs, as the game maps every non-gem price.
                Assert.Equal(GoldPacks, ScrolledTo(shop));
                // Whether or not the store is installed, nothing is paid: gems stay at 0 and no
                // purchase is counted.
                Assert.Equal(0, game.player.totalGems);
                Assert.Equal(0, game.purchaseSystem.TotalPurchases);
            }
            finally
            {
                BazaarBridge.StandInStoreInstalled = false;
            }
        }

        [Fact]
        public void AConvertorUpgradeIsBoughtWithGoldEquippedAndUsedInTheNextLevel()
        {
            var game = GameRun.Start();
            var shop = OpenEquipmentShop(game);
            var pan = game.inventoryModel.GetConvertorData(ConvertorConfig.Type.Pan);
            var upgrade = OpenPanUpgrade(game, shop);
            Assert.Equal("Steel Pan", upgrade.convertorName.target.text);

            // With no gold the first upgrade fails, the level stays 0, and the resource shop opens
            // at the gold packs.
            upgrade.UpgradeItem();
            Assert.Equal(0, pan.convertorLevel);
            var resources = game.GetPopupInstance<Popup_Resources>();
            Assert.Equal(GoldPacks, ScrolledTo(resources));
            resources.Back();

            // 1500 gold buys the Steel Pan level, leaving 500, and equips the new pan.
            game.player.SetTotalCoin(1500, "Test");
            upgrade.UpgradeItem();
            Assert.Equal(500, game.player.totalCoins);
            Assert.Equal(1, pan.convertorLevel);
            Assert.Equal("Steel Pan", pan.CurrentEquipedItem().displayName_en);
            Assert.True(pan.CurrentEquipedItem().IsOwned());

            // The highest unlocked level, set up with the equipped pan, gives its recipe a convert
            // time of 2 seconds.
            KitchenManager.InitializeLevel(KitchenManagerUtility.GetMaxUnlockedLevelData());
            Assert.Equal(2f, KitchenManager.GetConvertorMatchLists(pan.convertorRef).Single().convertTime);
        }

        [Fact]
        public void AnUpgradeLockedBehindALaterStageIsNotSoldUntilThatStageIsUnlocked()
        {
            var game = GameRun.Start();
            var shop = OpenEquipmentShop(game);
            var pan = game.inventoryModel.GetConvertorData(ConvertorConfig.Type.Pan);
            // One upgrade in code puts the pan at level 1, so the next offer is the Double Pan,
            // whose button is disabled. Calling UpgradeItem anyway changes neither the level nor
            // the gems.
            game.inventoryModel.UpgradeAndEquipConvertor(pan);
            game.player.SetTotalGem(20, "Test");
            var upgrade = OpenPanUpgrade(game, shop);
            Assert.Equal("Double Pan", upgrade.convertorName.target.text);
            Assert.False(upgrade.upgradeBtn.interactable);

            upgrade.UpgradeItem();
            Assert.Equal(1, pan.convertorLevel);
            Assert.Equal(20, game.player.totalGems);

            // After 3 levels are unlocked, the same call goes through and costs 15 gems, 20 down
            // to 5.
            Commands.Run("levels", "unlock", new[] { "3" });
            upgrade.UpgradeItem();
            Assert.Equal(2, pan.convertorLevel);
            Assert.Equal(5, game.player.totalGems);
        }

        [Fact]
        public void ASpecialConvertorIsBoughtWithGemsAndTheNormalOneCanBeEquippedBack()
        {
            var game = GameRun.Start();
            var shop = OpenEquipmentShop(game);
            var pan = game.inventoryModel.GetConvertorData(ConvertorConfig.Type.Pan);
            var normalPan = pan.CurrentEquipedItem();
            // From 40 gems the Golden Pan leaves 10 and is equipped at once, so its equip button
            // shows but cannot be pressed.
            game.player.SetTotalGem(40, "Test");
            shop.shopItemPage.specialItemContainer.GetComponentInChildren<ShopItemConvertorItemPresenter>().OnClick();
            var special = game.GetPopupInstance<Popup_SpecialConverterPurchase>();

            special.PurchaseItem();
            Assert.Equal(10, game.player.totalGems);
            Assert.Equal("Golden Pan", pan.CurrentEquipedItem().displayName_en);
            Assert.True(special.equipButton.gameObject.activeSelf);
            Assert.False(special.equipButton.interactable);
            special.Back();

            // Equipping from the normal upgrade popup brings back the earlier pan, while the
            // special one stays owned.
            OpenPanUpgrade(game, shop).EquipItem();
            Assert.Same(normalPan, pan.CurrentEquipedItem());
            Assert.True(game.inventoryModel.specialItemConfigs.Single().IsOwned());
        }
    }
}
