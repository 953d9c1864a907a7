/*
 * Builds and drives the pre-level popup for the current level. Setup reads KitchenManager.level,
 * fills every section (level number and name, conditions, level type, energy icons, goal, premium
 * ingredients, star rewards and progress, shop badge), and then disables the start button when a
 * needed converter is unowned or, for VIP levels, when the client's mega recipe is not unlocked or
 * not cooked. The caller learns the outcome through the callback given to Setup: true when the
 * level is started, false when the popup is dismissed through Back. Setup also refills the shared
 * condition lists that the AddCondition console command appends to.
 */
using UnityEngine;
using UnityEngine.UI;
using TelreTro;
using System;
using System.Linq;
using System.Collections.Generic;
using LorviRa.Game.Gameplay;

namespace LorviRa.Presentation.LevelStartPresentation
{
    public class Popup_LevelStartPage : GameState
    {
        /// <summary>
        /// Gem amount tied to this popup. Back credits its value back through
        /// KitchenManager.AddGem; nothing in this class changes it.
        /// </summary>
        [HideInInspector]
        public global::Shop.Currency gemSpent = new global::Shop.Currency { type = global::Shop.Currency.Type.Gem };

        public LocalText levelNumberLabel;
        public LocalText levelName;
        public GameObject rightSideItems;
        public RectTransform normalLevel;

        public GameObject converterItemRequiredWarning;
        public Image converterItemRequiredWarningImage;

        [Header("Stage Difficulty")]
        public GameObject firstHalf;
        public GameObject secondHalf;

        public Image easyRewardImage;
        public Image mediumRewardImage;
        public Image hardRewardImage;

        public RectTransform currentStageIndicator;

        [Header("Goal")]
        public LocalText goalLabel;
        public Image goalIcon;

        [Header("Closing Condition")]
        public RectTransform conditionContent;
        public ConditionItemPresenter conditionPrefab;
        public InLevelStartConditionIcon closingConditionPrefab;

        [Header("Premium Ingredients")]
        public PremiumIngredientIcon premiumIngredientIconPrefab;

        [Header("VIP Section")]
        public GameObject vipLevelMegaRequiredWarning;
        public GameObject vipLevelBookWarning;
        public ItemScaler vipLevelBookIcon;
        public VipLevelItem vipLevel;

        [Space(10)]
        public Button startButton;
        public Button upgradeButton;

        public GameObject shopItemNotificationIcon;

        public GameObject firstEnergy, secondEnergy, thirdEnergy;

        [Header("Sprites")]
        public Sprite goalCoinIcon;
        public Sprite goalDeliveryIcon;
        public Sprite passedDifficultySprite;

        public Sprite megaRecipeRewardIcon;

        [Space(10)]
        public int levelNumber;

        /// <summary>
        /// Cached copy of KitchenManager.level. Setup assigns it first, so
        /// SetupPremiumIngredientIcons and the converter checks read the same level.
        /// </summary>
        LevelData levelData;
        /// <summary>
        /// Outcome callback stored by Setup. It receives true from OnStartLevel and false from
        /// Back. The paths that close through base.Back directly do not invoke it.
        /// </summary>
        Action<bool> callbackFunc;

        /// <summary>
        /// Returns this so the call can be chained onto OpenPopup. The section setups run in a
        /// fixed order: SetDifficultiesRewards must come before SetPassedDifficulty, otherwise
        /// reward sprites would overwrite the passed markers.
        /// </summary>
        public Popup_LevelStartPage Setup(Action<bool> callback)
        {
            callbackFunc = callback;
            levelData = KitchenManager.level;

            levelNumber = KitchenManager.level.levelRef.levelIndex;

            levelName.SetText(KitchenManager.level.levelRef.DisplayName);

            SetupMegaRewards();
            SetupLevelNumber();

            SetupConditions();
            SetupLevelType();

            SetupEnergyIcons();

            SetupGoal();

            SetupPremiumIngredientIcons();

            SetDifficultiesRewards();
            SetPassedDifficulty();

            SetCurrentStageIndicator();

            CheckNotification();

            // The converter warning takes precedence over the VIP checks. A VIP level that also
            // lacks a converter shows only the converter warning. Each blocking branch hides the
            // right-side items and makes the start button non-interactable.
            if (levelData.unownedNeededConvetors.Count > 0)
            {
                converterItemRequiredWarning.SetActive(true);
                rightSideItems.SetActive(false);
                startButton.interactable = false;

                converterItemRequiredWarningImage.sprite = levelData.unownedNeededConvetors.First().defaultConvertorItem.icon;
            }
            else if (KitchenManager.level.levelRef.type == LevelConfig.Type.VIP)
            {
                // Finds the region's runtime mega recipe whose config id matches the VIP client's
                // first mega recipe. That first entry is also the one OnClickBook opens.
                var megaRecipe = KitchenManager.regionData.megaRecipes.Find(x => x.megaRecipeRef.id == KitchenManager.level.levelRef.vipClient.megaRecipes[0].id);
                // An unlocked but uncooked recipe shows the book warning with a highlighted icon.
                // OnClickBook lets the player cook it.
                if (!megaRecipe.isUnlocked)
                {
                    vipLevelMegaRequiredWarning.SetActive(true);
                    rightSideItems.SetActive(false);
                    startButton.interactable = false;
                }
                else if(!megaRecipe.isCooked)
                {
                    vipLevelBookWarning.SetActive(true);
                    vipLevelBookIcon.HighlightUsingDOTween();
                    rightSideItems.SetActive(false);
                    startButton.interactable = false;
                }
            }

            // Reloads every ConditionConfig under the resources folder and empties cheatConditions
            // each time the popup is set up. Console additions made before this point are
            // discarded.
            KitchenManagerUtility.conditions = new List<ConditionConfig>(Resources.LoadAll<ConditionConfig>("GameObjects/conditions"));
            KitchenManagerUtility.cheatConditions = new List<ConditionConfig>();

            return this;
        }

        void SetupMegaRewards()
        {
        }

        /// <summary>
        /// Shows two energy icons once the two-star goal has been passed, otherwise one.
        /// </summary>
        void SetupEnergyIcons()
        {
            if (KitchenManager.level.isDueStarPassed)
            {
                firstEnergy.SetActive(true);
                secondEnergy.SetActive(true);
            }
            else
            {
                firstEnergy.SetActive(true);
            }
        }

        void SetupLevelNumber()
        {
            levelNumberLabel.SetFormatetText(levelNumber);
        }

        void SetDifficultiesRewards()
        {
            var levelConfig = KitchenManager.level.levelRef;
            SetDifficultyReward(levelConfig.unoStarReward, easyRewardImage);
            SetDifficultyReward(levelConfig.dueStarReward, mediumRewardImage);
            SetDifficultyReward(levelConfig.treStarReward, hardRewardImage);
        }

        /// <summary>
        /// Picks the icon for one star tier. A mega recipe reward wins over mega ingredients, and
        /// for ingredients only the first one's icon is shown. A tier with neither reward has its
        /// image hidden, though SetPassedDifficulty may re-enable it.
        /// </summary>
        void SetDifficultyReward(global::LevelConfig.Reward reward, Image image)
        {
            if (reward.megaRecipeReward)
            {
                image.sprite = megaRecipeRewardIcon;
            }
            else if (reward.megaIngredientsReward.Count > 0)
            {
                image.sprite = reward.megaIngredientsReward[0].megaIngredientRef.icon;
            }
            else
            {
                image.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Overwrites each cleared tier with the passed sprite and re-enables it. For example,
        /// CurrentStar() == 2 marks the easy and medium images and shows both halves, while the
        /// hard image keeps its reward icon.
        /// </summary>
        void SetPassedDifficulty()
        {
            var currentStar = KitchenManager.level.CurrentStar();
            if (currentStar >= 3)
            {
                hardRewardImage.sprite = passedDifficultySprite;
                hardRewardImage.gameObject.SetActive(true);
            }

            if (currentStar >= 2)
            {
                mediumRewardImage.sprite = passedDifficultySprite;
                mediumRewardImage.gameObject.SetActive(true);
                secondHalf.SetActive(true);
            }

            if (currentStar >= 1)
            {
                easyRewardImage.sprite = passedDifficultySprite;
                easyRewardImage.gameObject.SetActive(true);
                firstHalf.SetActive(true);
            }
        }

        /// <summary>
        /// Moves the indicator onto the next tier to play: 0 stars → easy, 1 → medium, 2 → hard.
        /// Any other value leaves the indicator where it is.
        /// </summary>
        void SetCurrentStageIndicator()
        {
            switch (KitchenManager.level.CurrentStar())
            {
                case 0:
                    currentStageIndicator.anchoredPosition = easyRewardImage.rectTransform.anchoredPosition;
                    break;

                case 1:
                    currentStageIndicator.anchoredPosition = mediumRewardImage.rectTransform.anchoredPosition;
                    break;

                case 2:
                    currentStageIndicator.anchoredPosition = hardRewardImage.rectTransform.anchoredPosition;
                    break;
            }
        }

        /// <summary>
        /// Clones a condition entry next to the template, but only for special-effect conditions
        /// that have an icon or for over-cooking conditions; other conditions get no entry. Every
        /// closing-condition checker gets an icon in conditionContent.
        /// </summary>
        void SetupConditions()
        {
            if (KitchenManager.level.levelConfig.conditions.Count != 0)
            {
                foreach (var condition in KitchenManager.level.levelConfig.conditions)
                {
                    if (condition.effect == ConditionConfig.Effect.SpecialCondition && condition.icon != null)
                    {
                        conditionPrefab.Clone(conditionPrefab.rectTransform.parent).Setup(condition);
                    }
                    else if (condition.type == ConditionConfig.Type.OverCooking)
                    {
                        conditionPrefab.Clone(conditionPrefab.rectTransform.parent).Setup(condition);
                    }
                }
            }

            foreach (var checker in KitchenManager.level.levelConfig.closingConditionCheckers)
                closingConditionPrefab.Clone(conditionContent).Setup(checker);

            // The template is removed only after all clones are made from it.
            conditionPrefab.DestroyGameObject();

            // With more than three entries, every child is narrowed to width 50 so the row still
            // fits.
            if (conditionContent.childCount > 3)
            {
                for (int i = 0; i < conditionContent.childCount; i++)
                {
                    conditionContent.GetChild(i).AsRectTransform().SetAnchordWidth(50);
                }
            }
        }

        /// <summary>
        /// Normal levels show the normal panel. Every other type is treated as VIP and fills
        /// vipLevel with the client's picture and name.
        /// </summary>
        public void SetupLevelType()
        {
            if (KitchenManager.level.levelRef.type == LevelConfig.Type.Normal)
            {
                normalLevel.gameObject.SetActive(true);
            }
            else
            {
                vipLevel.Setup(KitchenManager.level.levelRef.vipClient.picture, KitchenManager.level.levelRef.vipClient.DisplayName).gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Only coin and delivery win conditions fill the goal. For any other win condition, the
        /// label and icon keep their prefab values.
        /// </summary>
        void SetupGoal()
        {
            if (KitchenManager.level.levelConfig.winCondition is CoinWinCondition)
            {
                goalLabel.SetText(KitchenManager.level.levelConfig.winCondition.As<CoinWinCondition>().RequiredAmount().ToString());
                goalIcon.sprite = goalCoinIcon;
            }
            else if (KitchenManager.level.levelConfig.winCondition is DeliveryWinCondition)
            {
                goalLabel.SetText(KitchenManager.level.levelConfig.winCondition.As<DeliveryWinCondition>().RequiredAmount().ToString());
                goalIcon.sprite = goalDeliveryIcon;
            }
        }

        /// <summary>
        /// Clones one icon per premium ingredient beside the template and then hides the template.
        /// An empty list just hides the template.
        /// </summary>
        void SetupPremiumIngredientIcons()
        {
            if (levelData.levelRef.premiumIngredients.Count == 0)
            {
                premiumIngredientIconPrefab.gameObject.SetActive(false);
                return;
            }
            foreach (var premiumIngredient in levelData.levelRef.premiumIngredients)
            {
                premiumIngredientIconPrefab.Clone(premiumIngredientIconPrefab.parentRectTransform).Setup(premiumIngredient);
            }
            premiumIngredientIconPrefab.gameObject.SetActive(false);
        }

        void CheckNotification()
        {
            GameNotificationCenter gameNotification = ServiceLocator.Find<GameNotificationCenter>();
            var hasShopNotification = gameNotification.HasNotification(GameNotificationTags.ShopItem);
            if (hasShopNotification)
            {
                shopItemNotificationIcon.SetActive(true);
            }
            else
            {
                shopItemNotificationIcon.SetActive(false);
            }
        }

        /// <summary>
        /// Only reacts to a start tap when there is enough energy; otherwise the warning popup
        /// opens and the level does not start.
        /// </summary>
        public void OnStartLevel()
        {
            if (KitchenManager.IsEnergyEnough())
            {
                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopStart, string.Empty, string.Empty);
                // Closes through base.Back rather than the override, so no gems are credited and
                // the callback receives only true.
                base.Back();
                Tutorial.Check(Tutorial.ConditionType.ButtonPressed, startButton.tag, gameManager.TutorialSequenceNumber);
                callbackFunc(true);
            }
            else
            {
                // Without enough energy the popup stays open. The warning is shown, and the
                // analytics event records the energy the level requires.
                gameManager.OpenPopup<Popup_Warning>().Setup();
                LevelData level = KitchenManager.level;
                AnalyticsManager.SendLowEnergyEventAdjust(AnalyticsEventType.LowEnergyPopupOpen, string.Empty, KitchenManager.RequiredEnergy(level).ToString(), "LevelStart");

                Debug.Log("Not enough Energy!");
            }
        }

        public void OnClickBook()
        {
            // Opens the cooking book for the VIP client's first mega recipe. When the book
            // finishes, this page closes and a fresh one opens with the same callback, so Setup
            // re-reads whether the recipe is cooked.
            gameManager.OpenPopup<Popup_CookingBook>().Setup(KitchenManager.level.levelRef.vipClient.megaRecipes[0], ()=>
            {
                base.Back();
                gameManager.OpenPopup<Popup_LevelStartPage>().Setup(callbackFunc);
            });

            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopRecepie, null, levelNumber.ToString(), null);
        }

        public void OnConvertorItemClicked()
        {
            // Targets the first unowned converter, the same one whose icon Setup shows in the
            // warning.
            var convertorData = gameManager.inventoryModel.GetConvertorData(levelData.unownedNeededConvetors.First());
            var popup = gameManager.OpenPopup<Popup_NormalConverterUpgrade>();
            popup.Setup(convertorData, () =>
            {
            },
            () =>
            {
                // The second callback starts the purchase. When it completes, both the upgrade
                // popup and this page close, and callbackFunc is not invoked.
                new PurchaseHelper().PurchaseNormalItemUpgrade(convertorData,()=>
                {
                    popup.Back();
                    base.Back();
                });
            });
        }

        public void OnClickMenuButton()
        {
        }

        public void OnUpgradeItemClick()
        {
            ServiceLocator.Find<GameStateTransitionManager>().GoToShop();
            base.Back();
            Tutorial.Check(Tutorial.ConditionType.ButtonPressed, upgradeButton.tag, gameManager.TutorialSequenceNumber);
        }

        /// <summary>
        /// Dismissal is ignored while a tutorial popup is open. Otherwise the popup closes,
        /// gemSpent is credited back, and the callback gets false.
        /// </summary>
        public override void Back()
        {
            if(gameManager.GetPopupInstance<Popup_Tutorial>() != null)
            {
                return;
            }

            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopClose, null, null, null);
            base.Back();
            KitchenManager.AddGem(gemSpent.value, "Popup_LevelStartPage_Back");
            callbackFunc(false);
        }

        public void OnClickMission()
        {
            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopMission, null, null, null);
        }

        public void OnClickReward()
        {
            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopReward, null, null, null);
        }

        public void OnClickTime()
        {
            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopTime, null, null, null);
        }

        /// <summary>
        /// The difficulty index is sent as the event's first string parameter.
        /// </summary>
        public void OnClickDifficulty(int type)
        {
            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopStars, type.ToString(), null, null);
        }

        public void OnClickStars()
        {

        }

        public void OnClickPowerUps(string powerupType)
        {
            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopPowerup, powerupType, null, null);
        }

        /// <summary>
        /// Console command that appends up to three conditions by id to cheatConditions. -1 means
        /// an id is not given, so AddCondition(5) adds one entry and AddCondition(5, 7) adds two.
        /// Ids are looked up in the list Setup loads.
        /// </summary>
        [Console("add", "condition")]
        public static void AddCondition(int id1, int id2 = -1, int id3 = -1)
        {
            var id1Condition = KitchenManagerUtility.conditions.Find(x => x.id == id1);
            KitchenManagerUtility.cheatConditions.Add(id1Condition);

            if(id2 != -1)
            {
                var id2Condition = KitchenManagerUtility.conditions.Find(x => x.id == id2);
                KitchenManagerUtility.cheatConditions.Add(id2Condition);
            }

            if (id3 != -1)
            {
                var id3Condition = KitchenManagerUtility.conditions.Find(x => x.id == id3);
                KitchenManagerUtility.cheatConditions.Add(id3Condition);
            }
        }
    }
}
