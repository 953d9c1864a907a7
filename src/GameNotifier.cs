/*
 * Turns gameplay events into entries in the GameNotificationCenter. It registers with the
 * EventManager on Start and unregisters on destroy. OnEvent sends a stage finish to the shop
 * checks and the last-won record. Mega recipe and mega ingredient discoveries go to their own
 * checks.
 */
using UnityEngine;

public class GameNotifier : Base, EventListener
{
    void Start()
    {
        ServiceLocator.Find<EventManager>().Register(this);
    }

    public void OnEvent(GameEvent evt, object sender)
    {
        if  (evt is StageFinishEvent) 
        {
            CheckShopNotificationsByStage(MonoEx.As<StageFinishEvent>(evt));
            SetLastLevelWon(MonoEx.As<StageFinishEvent>(evt));
        }else if  (evt is MegaRecipeFoundEvent)
        {
            CheckMegaRecipeNotification(MonoEx.As<MegaRecipeFoundEvent>(evt));
        }else if (evt is MegaIngredientFoundEvent)
        {
            CheckMegaIngredientNotification(MonoEx.As<MegaIngredientFoundEvent>(evt));
        }
    }

    void CheckShopNotificationsByStage(StageFinishEvent evt)
    {
        // Only a won stage with a starNumber of exactly 0 goes on to the shop checks. For example,
        // a win with 2 stars returns here.
        if (!evt.winState || evt.starNumber != 0) return;

        CheckConvertorUpgradesByStage(evt.levelId);
        CheckConvertorItemsByStage(evt.levelId);
    }

    void SetLastLevelWon(StageFinishEvent evt)
    {
        if (evt.winState)
        {
            // Runs on any win. The finished level must be in KitchenManager.region's levels,
            // otherwise Find returns null and reading levelIndex throws.
            KitchenManagerUtility.lastWonStageIndex = KitchenManager.region.levels.Find(x => x.id == evt.levelId).levelIndex;
        }
    }

    void CheckConvertorUpgradesByStage(int levelId)
    {
        // Convertors are asked by the level's index, not its id.
        var levelIndex = KitchenManager.GetLevelById(levelId).levelIndex;
        var convertors = gameManager.player.currentConvertors;
        foreach (var convertor in convertors)
        {
            if (convertor.HasUpgradeForLevel(levelIndex))
            {
                ServiceLocator.Find<GameNotificationCenter>().Notify(GameNotificationTags.ShopItem, convertor.UpgradeForLevel(levelIndex).id.ToString());
            }
        }
    }

    void CheckConvertorItemsByStage(int levelId)
    {
        var notificationCenter = ServiceLocator.Find<GameNotificationCenter>();
        var items = gameManager.inventoryModel.specialItemConfigs;
        foreach (var item in items)
        {
            // An item matches when the finished level is either its required minimum stage or its
            // display minimum stage.
            if (item.minRequiredStage.id == levelId || item.displayMinStage.id == levelId)
            {
                if(!notificationCenter.HasNotification(GameNotificationTags.ShopItem,item.type.ToString()))
                   notificationCenter.Notify(GameNotificationTags.ShopItem, item.id.ToString()); 
            }
        }
    }



    /// <summary>
    /// Notifies on every discovery, keyed by the recipe id, with no duplicate check.
    /// </summary>
    void CheckMegaRecipeNotification(MegaRecipeFoundEvent evt)
    {
        ServiceLocator.Find<GameNotificationCenter>().Notify(GameNotificationTags.CookingBookMegaRecipe, evt.megaRecipeId.ToString());
    }

    /// <summary>
    /// Compares the current stock of the found mega ingredient against each unlocked, uncooked mega
    /// recipe in every region. A recipe is notified once, when its required count for this
    /// ingredient is met. For example, if a recipe needs 3 and the stock is 3, it is notified; with
    /// a stock of 2 it is not. Recipes that don't use this ingredient give null from Find and are
    /// skipped.
    /// </summary>
    void CheckMegaIngredientNotification(MegaIngredientFoundEvent evt)
    {
        var megaItemId = evt.megaIngredientId;
        var megaItemRef = ServiceLocator.Find<MegaIngredientDatabase>().GetMegaIngredientById(megaItemId);
        var megaItemNumber = ServiceLocator.Find<ConsumableInventory>().GetStockNumber(new ConsumableMegaIngredient(megaItemRef));
        var notificationCenter = ServiceLocator.Find<GameNotificationCenter>();

        foreach (var region in gameManager.player.regions)
        {
            var unlockedAndUncookedMegaRecipes = region.megaRecipes.FindAll(x => x.isUnlocked == true && x.isCooked == false);
            foreach (var recipe in unlockedAndUncookedMegaRecipes)
            {
                var requiredStuff = recipe.megaRecipeRef.requiredMegaIngredients.Find(x => x.megaIngredient.id == megaItemId);
                if (requiredStuff != null && requiredStuff.number <= megaItemNumber &&
                    !notificationCenter.HasNotification(GameNotificationTags.CookingBookMegaIngredient,
                        recipe.megaRecipeRef.id.ToString()))
                {
                    notificationCenter.Notify(GameNotificationTags.CookingBookMegaIngredient,
                        recipe.megaRecipeRef.id.ToString());
                }
            }
        }
    }

    void OnDestroy()
    {
        ServiceLocator.Find<EventManager>().UnRegister(this);
    }
}
