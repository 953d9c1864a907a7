/*
 * Shows the end-of-level result popup and applies its consequences. Setup records the outcome and
 * fills the level number and the three difficulty reward icons. On a win it grants coins, XP, mega
 * rewards and other rewards and shows the win panel; on a loss it shows premium ingredient and
 * energy icons and plays the lose sound. The profile is saved either way. Button handlers retry
 * the level after spending energy or send the player to the shop, and the overridden Back logs the
 * result, saves again and returns to the map.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using LorviRa;
using LorviRa.Presentation;
using LorviRa.Presentation.LevelStartPresentation;
using UnityEngine;
using UnityEngine.UI;
using LorviRa.Utiltiy.Base;

using TelreTro;

public class Popup_WinLose : GameState
{
    public LocalText levelNumberLabel;

    [Header("Win")]
    public GameObject winState;
    public RectTransform winRewardContent;
    public LocalText coinRewardLabel;
    public LocalText xpRewardLabel;
    public RectTransform megaRecipeReward;
    public RectTransform ingredientReward;
    public LocalText ingredientRewardLabel;
    
    [Header("Lose")]
    public GameObject loseState;
    public LocalText loseMessage;
    
    [Header("Premium Ingredients")]
    public PremiumIngredientIcon premiumIngredientIconPrefab;
    
    [Header("Stage Difficulty")]
    public GameObject firstHalf;
    public GameObject secondHalf;
    public Image easyRewardImage;
    public Image mediumRewardImage;
    public Image hardRewardImage;
    public RectTransform currentStageIndicator;
    
    [Header("Energy")]
    public GameObject firstEnergy;
    public GameObject secondEnergy;
    public GameObject thirdEnergy;
    
    [Header("Sprites")]
    public Sprite goalCoinIcon;
    public Sprite goalDeliveryIcon;
    public Sprite passedDifficultySprite;
    public Sprite megaRecipeRewardIcon;

    /// <summary>
    /// Set by Setup and read by Back to choose which result event to send.
    /// </summary>
    private bool playerWin;
    /// <summary>
    /// Starts as the level's coin reward and grows by combo bonuses in RewardCalculation before it
    /// is granted and shown.
    /// </summary>
    private int coinReward;
    private int xpReward;
    /// <summary>
    /// Granted one by one on a win, with the same source tag as the coins.
    /// </summary>
    private ICollection<GrantableItemInfo> otherRewards;

    private void Awake()
    {
        // Both panels and both mega reward slots start hidden; Setup shows only the ones that
        // apply.
        winState.SetActive(false);
        loseState.SetActive(false);
        megaRecipeReward.gameObject.SetActive(false);
        ingredientReward.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns this so the caller can chain on the popup. Order matters: the difficulty icons must
    /// be set before SetPassedDifficulty overwrites them, and RewardCalculation must run before the
    /// labels so they show coins including combo bonuses.
    /// </summary>
    public Popup_WinLose Setup(bool win, int levelCoinReward, int levelXpReward, ICollection<GrantableItemInfo> otherRewards)
    {
        playerWin = win;
        coinReward = levelCoinReward;
        xpReward = levelXpReward;
        this.otherRewards = otherRewards;
        
        SetupLevelNumbers();
        SetDifficultiesRewards();
        SetPassedDifficulty();
        SetCurrentStageIndicator();
        
        if (playerWin)
        {
            // The value sent here is coinReward before combo bonuses, since RewardCalculation runs
            // afterwards.
            AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultWinPopup, coinReward.ToString(), KitchenManagerUtility.powerUpUsed ? "powerUp_Used" : "No_PowerUP");
            gameManager.analyticData.levelsPassed++;
            gameManager.analyticData.starsEarned++;
            RewardCalculation();
            SetupMegaRewards();
            coinRewardLabel.SetText(coinReward.ToString());
            xpRewardLabel.SetText(xpReward.ToString());
            winState.SetActive(true);
        }
        else
        {
            // The lose event reports the level config's base coin reward, not coinReward.
            AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultLose, KitchenManager.level.levelConfig.reward.coinReward.ToString(), KitchenManagerUtility.powerUpUsed ? "powerUp_Used" : "No_PowerUP");
            // The level's runtime premium ingredient list is cleared, while the icons below are
            // built from the list on levelRef.
            KitchenManager.level.premiumIngredients.Clear();
            SetupPremiumIngredientIcons();
            SetupEnergyIcons();
            loseState.SetActive(true);
            ServiceLocator.Find<GameSoundService>().PlayLose();
        }

        // Runs for both outcomes, after the win branch has changed coins, XP and analytics
        // counters.
        gameManager.SaveProfile();

        return this;
    }

    /// <summary>
    /// A mega recipe takes priority over ingredients. When only ingredients exist, the label shows
    /// the count of the first one alone: rewards of 3 of one ingredient and 5 of another show 3.
    /// </summary>
    private void SetupMegaRewards()
    {
        if(KitchenManager.level.levelConfig.reward.megaRecipeReward != null)
        {
            megaRecipeReward.gameObject.SetActive(true);
            ingredientReward.gameObject.SetActive(false);
        }
        else if(KitchenManager.level.levelConfig.reward.megaIngredientsReward.Count > 0)
        {
            megaRecipeReward.gameObject.SetActive(false);
            ingredientReward.gameObject.SetActive(true);
            ingredientRewardLabel.SetText(KitchenManager.level.levelConfig.reward.megaIngredientsReward[0].numberFound.ToString());
        }
        else
        {
            megaRecipeReward.gameObject.SetActive(false);
            ingredientReward.gameObject.SetActive(false);
        }
    }

    private void SetupLevelNumbers()
    {
        var levelNumber = KitchenManager.level.levelRef.levelIndex;
        levelNumberLabel.SetFormatetText(levelNumber);
    }

    private void SetDifficultiesRewards()
    {
        LevelConfig levelConfig = KitchenManager.level.levelRef;
        SetDifficultyReward(levelConfig.unoStarReward, easyRewardImage);
        SetDifficultyReward(levelConfig.dueStarReward, mediumRewardImage);
        SetDifficultyReward(levelConfig.treStarReward, hardRewardImage);
    }

    /// <summary>
    /// Same priority as SetupMegaRewards: the recipe icon, else the first ingredient's icon, else
    /// the slot is hidden.
    /// </summary>
    private void SetDifficultyReward(LevelConfig.Reward reward, Image image)
    {
        if(reward.megaRecipeReward != null)
        {
            image.sprite = megaRecipeRewardIcon;
        }
        else if(reward.megaIngredientsReward.Count > 0)
        {
            image.sprite = reward.megaIngredientsReward[0].megaIngredientRef.icon;
        }
        else
        {
            image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Thresholds are cumulative. With currentStar 2, the medium and easy slots switch to the
    /// passed sprite and are shown even if SetDifficultyReward hid them; secondHalf and firstHalf
    /// turn on; and the hard slot keeps its reward icon.
    /// </summary>
    private void SetPassedDifficulty()
    {
        int currentStar = KitchenManager.level.CurrentStar();

        if(currentStar >= 3)
        {
            hardRewardImage.sprite = passedDifficultySprite;
            hardRewardImage.gameObject.SetActive(true);
        }
        if(currentStar >= 2)
        {
            mediumRewardImage.sprite = passedDifficultySprite;
            mediumRewardImage.gameObject.SetActive(true);
            secondHalf.SetActive(true);
        }
        if(currentStar >= 1)
        {
            easyRewardImage.sprite = passedDifficultySprite;
            easyRewardImage.gameObject.SetActive(true);
            firstHalf.SetActive(true);
        }
    }

    private void SetCurrentStageIndicator()
    {
        // Setup calls this for every result, so the indicator is always hidden on this popup.
        currentStageIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows two energy icons when the second star was passed and one otherwise; thirdEnergy is not
    /// touched here.
    /// </summary>
    private void SetupEnergyIcons()
    {
        if(KitchenManager.level.isDueStarPassed)
        {
            firstEnergy.SetActive(true);
            secondEnergy.SetActive(true);
        }
        else
        {
            firstEnergy.SetActive(true);      
        }
    }
    
    private void RewardCalculation()
    {
        // Combo bonuses are added to coinReward first so the coins granted below include them.
        CheckMegaRewards();
        CheckConditionTweakRewards();
        
        // Reward player's coins
        gameManager.player.SetTotalCoin(gameManager.player.totalCoins + coinReward, "Popup_WinLose");
        gameManager.player.totalXp += xpReward;
        otherRewards.ForEach(r => r.Grant("Popup_WinLose"));
    }

    private void CheckMegaRewards()
    {
        // Each configured mega ingredient is added to the consumable inventory with its
        // numberFound count and announced with a found event. A mega recipe is looked up among the
        // region's recipes by id, marked unlocked and announced.
        var currentLevelReward = KitchenManager.level.levelConfig.reward;
        if (currentLevelReward.megaIngredientsReward != null)
        {
            foreach (MegaIngredientData levelMegaIngredientReward in currentLevelReward.megaIngredientsReward)
            {
                ServiceLocator.Find<ConsumableInventory>().Add(new ConsumableMegaIngredient(levelMegaIngredientReward.megaIngredientRef),
                    levelMegaIngredientReward.numberFound, "Popup_WinLose_Reward");
                ServiceLocator.Find<EventManager>().Propagate(new MegaIngredientFoundEvent(levelMegaIngredientReward.megaIngredientRef.id), this);
            }
        }

        if (currentLevelReward.megaRecipeReward != null)
        {
            var megaRecipe = KitchenManager
                .regionData
                .megaRecipes
                .Find(x => x.megaRecipeRef.id == currentLevelReward.megaRecipeReward.id);

            megaRecipe.isUnlocked = true;
            ServiceLocator.Find<EventManager>().Propagate(new MegaRecipeFoundEvent(KitchenManager.region.id, megaRecipe.megaRecipeRef.id), this);
        }
    }

    private void CheckConditionTweakRewards()
    {
        CheckDeliveryComboReward();
        CheckActiveConvertorComboReward();
    }

    private void CheckDeliveryComboReward()
    {
        // The bonus applies only when the condition exists and its effect is SpecialCondition. It
        // is the condition's reward times the best multiplier reached, rounded: a reward of 10
        // with multiplier 2.3 adds 23 coins.
        var deliveryComboCondition = State_InGame.conditionObserver.GetDeliveryComboCondition();
        if (deliveryComboCondition == null || deliveryComboCondition.effect != ConditionConfig.Effect.SpecialCondition)
            return;
        
        coinReward += Mathf.RoundToInt(deliveryComboCondition.As<DeliveryCombo>().reward 
                                       * State_InGame.conditionObserver.maxDeliveryComboMultiplier);
    }

    private void CheckActiveConvertorComboReward()
    {
        // Same rule as the delivery combo, using the active convertor condition and its own best
        // multiplier.
        var activeConvertorComboCondition = State_InGame.conditionObserver.GetActiveConvertorComboCondition();
        if (activeConvertorComboCondition == null 
            || activeConvertorComboCondition.effect != ConditionConfig.Effect.SpecialCondition)
            return;

        coinReward += Mathf.RoundToInt(activeConvertorComboCondition.As<ActiveConvertorCombo>().reward
                                       * State_InGame.conditionObserver.maxActiveConvertorComboMultiplier);
    }

    public LocalText secondChanceButtonLabel;
    /// <summary>
    /// Run by SecondChanceAd after the rewarded video reports success.
    /// </summary>
    private GenericCommand secondChanceCommand;
    [Space]
    [SerializeField] private Button secondChanceButton;
    
    /// <summary>
    /// The loading popup is closed whatever the ad status. Only a successful status runs the
    /// second-chance command and closes through base.Back, which skips this class's result
    /// analytics and map transition.
    /// </summary>
    private void SecondChanceAd()
    {
        AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenEndTime, "ad", "end_time");
        AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdYes, "time", "null");

        var loading = gameManager.OpenPopup<Popup_Loading>();
        gameManager.adModel.DisplayVideo(VideoAdModel.AdReason.ExtraTime, VideoAdConfig.Provider.Tapligh, (status, reward) =>
        {
            gameManager.ClosePopup(loading);
            if(status)
            {
                secondChanceCommand.Execute();
                base.Back();
            }
        }, "Popup_WinLose");
    }

    /// <summary>
    /// premiumIngredientIconPrefab is a template in the layout: it is cloned into its own parent
    /// once per premium ingredient and then hidden. With no premium ingredients it is simply
    /// hidden.
    /// </summary>
    private void SetupPremiumIngredientIcons()
    {
        if (KitchenManager.level.levelRef.premiumIngredients.Count == 0)
        {
            premiumIngredientIconPrefab.gameObject.SetActive(false);
            return;
        }

        foreach (var premiumIngredient in KitchenManager.level.levelRef.premiumIngredients)
        {
            var premiumIngredientObject =
                premiumIngredientIconPrefab.Clone(premiumIngredientIconPrefab.parentRectTransform);
            premiumIngredientObject.Setup(premiumIngredient);
        }

        premiumIngredientIconPrefab.gameObject.SetActive(false);
    }

    public void OnRetryLevel()
    {
        AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenRetry, null, "end_time");
        
        AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultLoseReplay, "0",
            KitchenManagerUtility.powerUpUsed ? "powerUp_Used" : "No_PowerUP");
                  
        // Energy is checked and then spent. Only when ConsumeEnergy reports success does the popup
        // close through base.Back, skipping the override's map transition, before the game heads
        // back to the kitchen.
        if (KitchenManager.IsEnergyEnough())
        {
            if (KitchenManager.ConsumeEnergy(x => { }))
            {
                base.Back();
                KitchenManagerUtility.retryNumber++;
                gameManager.analyticData.matchId++;
                gameManager.analyticData.levelsPlayed++;
                // The serve match list is removed and then initialized again so the retried level
                // starts from a rebuilt list.
                KitchenManager.RemoveServeFromMatchList(gameManager.serveConvertor);
                KitchenManager.InitializeServeMatchList(gameManager.serveConvertor);
                ServiceLocator.Find<GameStateTransitionManager>().GoToKitchen();
            }
        }
        else
        {
            // Without enough energy the warning popup opens and the required amount is logged, and
            // this popup stays open.
            gameManager.OpenPopup<Popup_Warning>().Setup();
            var levelData = KitchenManager.level;
            AnalyticsManager.SendLowEnergyEventAdjust(AnalyticsEventType.LowEnergyPopupOpen, string.Empty,
                KitchenManager.RequiredEnergy(levelData).ToString(), "retry_stage");
            Debug.Log("Not enough Energy!");
        }
    }

    public void OnClick(){
    }

    /// <summary>
    /// Sends the same ad analytics as SecondChanceAd, shows the video, and closes the loading popup
    /// when the video callback arrives.
    /// </summary>
    public void OnAdButtonClick()
    {
        AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenEndTime, "ad", "end_time");
        AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdYes, "time", "null");
        
        var loading = gameManager.OpenPopup<Popup_Loading>();
        gameManager.adModel.DisplayVideo(VideoAdModel.AdReason.ExtraTime, VideoAdConfig.Provider.Tapligh, (status, reward) =>
        {
            gameManager.ClosePopup(loading);
            if(status)
            {
            }
        }, "Popup_WinLose");
    }

    public void OnClickUpgradeButton()
    {
        // The shop transition is requested before base.Back, which skips the override's map
        // transition.
        ServiceLocator.Find<GameStateTransitionManager>().GoToShop();
        base.Back();
        AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultLoseUpgrade,
            KitchenManager.level.levelConfig.reward.coinReward.ToString(), "upgrade");
    }

    public void PauseTheGame()
    {
        // Pauses the in-game state behind the popup; ResumeTheGame undoes it with the same second
        // argument.
        gameManager.CurrentState.As<State_InGame>().SetGamePause(true, true);
    }

    public void ResumeTheGame()
    {
        gameManager.CurrentState.As<State_InGame>().SetGamePause(false, true);
    }

    public void OnCloseButton()
    {
        Back();
    }

    public override void Back()
    {
        // Closes the state, sends a lose-close or confirm event depending on playerWin, saves and
        // sends a snapshot, then closes the popup and moves to the map.
        base.Back();
        if(!playerWin)
        {
            AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultLoseClose,
                KitchenManager.level.levelConfig.reward.coinReward.ToString()); 
        }
        else
        {
            AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultConfirm,
                KitchenManager.level.levelConfig.reward.coinReward.ToString(), KitchenManagerUtility.powerUpUsed ? "powerUp_Used" : "No_PowerUP"); 
        }
        gameManager.SaveProfile();
        AnalyticsManager.SendUserSnapshotEvent();
        gameManager.ClosePopup();
        ServiceLocator.Find<GameStateTransitionManager>().GoToMap();
    }
}
