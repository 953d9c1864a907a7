/*
 * Drives the map screen. Start shows bar labels at the amounts saved before the last level and
 * spawns the region's map with OnClickLevel as the pin tap handler. It sets up region navigation
 * and hands a list of UI steps to ActionQueueManager; each step takes an onFinished callback and
 * calls it when its popup or animation ends. Coin, gem and XP labels count up from userSystem's
 * previous snapshots to the player's totals, then store those totals so the same gain animates
 * once. An energy countdown ticks each second while not paused and shows only at zero energy.
 */
using DG.Tweening;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Presentation;
using LorviRa.Presentation.Map;
using LorviRa.Presentation.Shop.Resource;
using TelreTro;
using static TelreTro.Game;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LorviRa.Presentation.LevelStartPresentation;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa;

public class State_Map : GameState
{
    [Header("Map")]
    public RectTransform mapContent;
    public MapPresenter mapPresenter;

    [Header("Navigation Bar")]
    public MapNavigationBarController navigationBarController;
    public MapNeighborhoodNavigationController neighborhoodNavigationController;

    [Header("XP Bar")]
    public LocalText xpLabel;
    public LocalText userLevelLabel;
    public Image xpImage;
    public Animator xpBarAnim;
    /// <summary>
    /// Full width of the XP fill image, read in Start before the bar is set to 15. GetXpBarLength
    /// scales against it.
    /// </summary>
    float maxXpWidth;

    [Header("Coin & Gem")]
    public Animator coinBarAnim;
    public LocalText coinLabel;

    public Animator gemBarAnim;
    public LocalText gemLabel;

    [Header("Energy")]
    public LocalText energyLabel;
    public GameObject energyTimerObject;
    public LocalText energyTimerLabel;
    public LocalText energyAmountLabel;

    [Space(10f)]
    public Button cookingBookButton;
    public Button shopButton;
    public Image shopNotificationIcon, bookNotificationIcon;

    [Space(10f)]
    public RectTransform goldBar;
    public CoinScript coinAnimationPrefab;

    /// <summary>
    /// When true, StartTimer stops decrementing. It starts true, so the countdown runs only after
    /// InitializeEnergyTimer finds zero energy.
    /// </summary>
    private bool paused = true;
    /// <summary>
    /// Seconds left until the next energy regeneration. Its change handler redraws the label and
    /// stops the countdown at zero.
    /// </summary>
    private Value energyTimer = new Value();
    /// <summary>
    /// Set when the level-up popup is accepted. InitializeLabels, queued after CheckUserLevelUp,
    /// reads it to pick the two-stage XP animation.
    /// </summary>
    bool isUserUpgraded = false;
    private ActionQueueManager actionQueueManager = new ActionQueueManager();
    /// <summary>
    /// Listeners added here are removed in OnDestroy. The timer object starts hidden until
    /// InitializeEnergyTimer shows it.
    /// </summary>
    void OnEnable()
    {
        gameManager.energyRenegerateEvent.AddListener(UpdateEnergyLabel);
        gameManager.coinChangeEvent.AddListener(UpdateCoinLabel);
        gameManager.gemChangeEvent.AddListener(UpdateGemLabel);
        energyTimerObject.SetActive(false);
    }

    void OnDestroy()
    {

        // gameManager may already be gone during teardown; then nothing is removed.
        if (gameManager != null)
        {
            gameManager.energyRenegerateEvent.RemoveListener(UpdateEnergyLabel);
            gameManager.coinChangeEvent.RemoveListener(UpdateCoinLabel);
            gameManager.gemChangeEvent.RemoveListener(UpdateGemLabel);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // On resume, energy is redrawn because it may have changed while paused. A nonzero value
        // also hides the timer.
        if (pause == false)
        {
            UpdateEnergyLabel();
        }
    }

    void Start()
    {
        ServiceLocator.Find<TimeManager>().Resume(State_InGame.generalGameplayTimeChannel);
        ServiceLocator.Find<GameSoundService>().PlayMenuMusic();
        KitchenManagerUtility.retryNumber = 0;
        // The width must be captured before the bar shrinks to 15, or every later bar length would
        // scale against 15.
        maxXpWidth = xpImage.rectTransform.rect.width;
        xpImage.rectTransform.SetAnchordWidth(15);
        energyTimer.Current = 0f;
        energyTimer.SetOnValueChanged(OnValueChanged);
        InitializeEnergyTimer();
        // Labels first show the amounts saved before the last level, so InitializeLabels can count
        // them up to the current totals.
        InitializeLabelsWithPrevAmounts();
        CheckForNotifications();
        mapPresenter = Resources.Load<MapPresenter>(KitchenManager.region.mapPrefabPath).Clone<MapPresenter>(mapContent, false).Setup(KitchenManager.regionData, OnClickLevel);
        // -1 means no stage is recorded. The index is reset after use, so the map rotates to it
        // only once.
        if (KitchenManagerUtility.lastPlayedStageIndex != -1)
        {
            mapPresenter.RotateToStageIndexItem(KitchenManagerUtility.lastPlayedStageIndex);
            KitchenManagerUtility.lastPlayedStageIndex = -1;
        }
        else
        {
            mapPresenter.RotateToLastUnlockedStage();
        }
        navigationBarController.Setup(gameManager.regions, gameManager.player.regions, KitchenManager.region);
        neighborhoodNavigationController.Setup(NextRegionOf(KitchenManager.regionData), PreviousRegionOf(KitchenManager.regionData), mapPresenter.mapRotation);

        // Order matters: InitializeLabels reads isUserUpgraded, which CheckUserLevelUp sets only
        // after its popup closes.
        actionQueueManager.ClearQueue();
        actionQueueManager.AddUiCommand(CheckUserLevelUp);
        actionQueueManager.AddUiCommand(InitializeLabels);
        actionQueueManager.AddUiCommand(gameManager.rateUsManager.CheckForRateUsPresentation);
        actionQueueManager.AddUiCommand(CheckLevelWonAnimation);
        actionQueueManager.AddUiCommand(CheckPvpAvailability);
        actionQueueManager.ExecuteQueue(null);
        CheckMapTutorial();
        StartCoroutine(StartTimer());
    }
    IEnumerator StartTimer()
    {
        while (true)
        {
            // One tick per second. OnValueChanged clamps the timer at zero and sets paused.
            yield return new WaitForSeconds(1f);
            if (!paused) energyTimer.Current--;
        }
    }

    RegionData PreviousRegionOf(RegionData region)
    {
        // For a region not in the player's list, IndexOf gives -1. This method then returns null,
        // and NextRegionOf returns the first region.
        int index = IndexOf(region);
        index--;

        if (index >= 0)
        {
            return gameManager.player.regions[index];
        }

        return null;
    }

    RegionData NextRegionOf(RegionData region)
    {
        int index = IndexOf(region);
        index++;

        if (index < gameManager.player.regions.Count)
        {
            return gameManager.player.regions[index];
        }

        return null;
    }

    int IndexOf(RegionData region)
    {
        for (int i = 0; i < gameManager.player.regions.Count; i++)
        {
            if (gameManager.player.regions[i] == region)
            {
                return i;
            }
        }

        return -1;
    }

    void OnClickLevel(SelectLevelItem levelItem)
    {
        ShowBlurImage();
        // The popup reports true to start the level. False only hides the blur.
        gameManager.OpenPopup<Popup_LevelStartPage>().Setup((res) =>
        {
            if (res)
            {
                // The ConsumeEnergy callback is empty. Only its return value decides whether the
                // level starts.
                var success = KitchenManager.ConsumeEnergy((x) =>
                {
                });
                if (success)
                {
                    gameManager.analyticData.matchId++;
                    gameManager.analyticData.levelsPlayed++;
                    KitchenManager.RemoveServeFromMatchList(gameManager.serveConvertor);
                    KitchenManager.InitializeServeMatchList(gameManager.serveConvertor);

                    // Totals are snapshotted before entering the kitchen. Back on the map, the
                    // labels count up from these to whatever the level added.
                    gameManager.userSystem.previousCoin = gameManager.player.totalCoins;
                    gameManager.userSystem.previousGem = gameManager.player.totalGems;
                    gameManager.userSystem.previousXp = gameManager.player.totalXp;
                    // The transition gets the energy label, the tapped pin and the XP bar as
                    // anchors and switches to the kitchen when it ends.
                    gameManager.OpenPopup<Popup_SlopingPresenter>().Setup(energyLabel.GetComponent<RectTransform>(), levelItem.rectTransform, xpImage, () =>
                       {
                           ServiceLocator.Find<GameStateTransitionManager>().GoToKitchen();
                       });
                }
            }
            else
            {
                HideBlurImage();
            }
        });
    }

    void ShowBlurImage()
    {
    }

    void HideBlurImage()
    {
    }

    void CheckUserLevelUp(Action onFinished)
    {
        if (gameManager.userSystem.LevelUpAvailable(gameManager.player.totalXp, gameManager.player.level))
        {
            // The event carries the level being reached, one above the current level.
            ServiceLocator.Find<EventManager>().Propagate(new UserLevelUpEvent(gameManager.player.level + 1), this);
            gameManager.OpenPopup<Popup_Levelup>().Setup(gameManager.userSystem.GetLevelupData(gameManager.player.level), (bool status, UserSystemConfig.Level res) =>
            {
                if (status)
                {
                    gameManager.userSystem.ProfileDataUpdate(res);
                    AnalyticsManager.LevelUpEvent(gameManager.player.level);
                    isUserUpgraded = true;
                }
                // Called whether or not the popup was accepted, so the queue continues either way.
                onFinished();
            });
        }
        else
        {
            onFinished();
        }
    }

    void CheckLevelWonAnimation(Action onFinished)
    {
        if (KitchenManagerUtility.lastWonStageIndex != -1)
        {
            ShowLevelWinAnimation(KitchenManagerUtility.lastWonStageIndex, onFinished);
            // Cleared so the win animation plays once per win.
            KitchenManagerUtility.lastWonStageIndex = -1;
        }
        else
        {
            onFinished();
        }
    }

    void ShowLevelWinAnimation(int index, Action onFinished)
    {
        SelectLevelItem levelPinScript = mapPresenter.GetLevelItem(index);
        // This also shrinks the pin's newest mark and reward to zero, ready to grow back in
        // ShowNewStateAnimation.
        int coinReward = levelPinScript.InitializeNewStateAnimation();
        var seq = DOTween.Sequence();
        // One flying coin per full 100 of reward, 0.1 seconds apart. A reward of 350 gives 3
        // coins; a reward under 100 gives none.
        for (int i = 0; i < coinReward / 100; i++)
        {
            seq.AppendCallback(() =>
            {
                Instantiate(coinAnimationPrefab, gameObject.transform, false).Setup(levelPinScript.rectTransform.position, goldBar.position);
            });
            seq.AppendInterval(0.1f);
        }
        // After the coins, the pin swells to 1.3 and plays its state animation. It then shrinks
        // back to 1 before onFinished lets the queue continue.
        seq.Append(levelPinScript.rectTransform.DOScale(1.3f, 0.5f)).OnComplete(() =>
        {
            levelPinScript.ShowNewStateAnimation(() =>
            {
                seq.Append(levelPinScript.rectTransform.DOScale(1f, 0.2f).OnComplete(() => onFinished()));
            });
        });
    }

    void CheckPvpAvailability(Action onFinished)
    {
        // The PvP tutorial check runs only once the highest unlocked level index is above 7.
        // onFinished runs in both cases.
        if (KitchenManagerUtility.GetMaxUnlockedLevelIndex() > 7)
        {
            Tutorial.Check(Tutorial.ConditionType.PvpAvailable, (UnityEngine.Object)null, gameManager.TutorialSequenceNumber);
        }

        onFinished();
    }

    void OnValueChanged(float lastValue, float currentValue)
    {
        // Shows whole minutes and remaining seconds without padding, so 125 becomes 2:5.
        energyTimerLabel.SetFormatetText(((int)energyTimer / 60) + ":" + ((int)energyTimer % 60));
        // With under one second left, the timer is clamped to zero and stops ticking.
        if (energyTimer.Current - 1 < 0)
        {
            energyTimer.Current = 0;
            paused = true;
        }
    }

    void InitializeLabelsWithPrevAmounts()
    {
        coinLabel.SetText(gameManager.userSystem.previousCoin.ToString());
        gemLabel.SetText(gameManager.userSystem.previousGem.ToString());
        xpLabel.SetText(gameManager.userSystem.previousXp.ToString());
    }

    void CheckForNotifications()
    {
        var _gameNotificationCenter = ServiceLocator.Find<GameNotificationCenter>();
        var hasShopUpgradeNotification = _gameNotificationCenter.HasNotification(GameNotificationTags.ShopUpgrade);
        var hasShopResourceNotification = _gameNotificationCenter.HasNotification(GameNotificationTags.ShopResource);
        var hasShopItemNotification = _gameNotificationCenter.HasNotification(GameNotificationTags.ShopItem);

        var hasBookMegaRecipeNotification = _gameNotificationCenter.HasNotification(GameNotificationTags.CookingBookMegaRecipe);
        var hasBookMegaIngredientNotification = _gameNotificationCenter.HasNotification(GameNotificationTags.CookingBookMegaIngredient);

        var dailyRewardManager = ServiceLocator.Find<DailyRewardManager>();

        // The shop icon shows for an available daily reward or a shop resource notification. The
        // book icon shows for either mega notification.
        if (dailyRewardManager.IsRewardAvailable() || hasShopResourceNotification)
        {
            shopNotificationIcon.gameObject.SetActive(true);
        }
        else
        {
            shopNotificationIcon.gameObject.SetActive(false);
        }

        if (hasBookMegaRecipeNotification || hasBookMegaIngredientNotification)
        {
            bookNotificationIcon.gameObject.SetActive(true);
        }
        else
        {
            bookNotificationIcon.gameObject.SetActive(false);
        }
    }

    void InitializeLabels(Action onFinished)
    {
        // After a level-up the XP bar fills in two stages. Otherwise it fills once within the
        // current level.
        if (isUserUpgraded)
        {
            UpdateXpBarAfterLevelUp();
        }
        else
        {
            UpdateXpLabel();
        }
        UpdateGemLabel();
        UpdateCoinLabel();

        energyTimerLabel.SetFormatetText(((int)energyTimer / 60) + ":" + ((int)energyTimer % 60));
        energyLabel.SetFormatetText(gameManager.player.energy.ToString(), gameManager.maxEnergyCap);

        userLevelLabel.SetText(gameManager.player.level.ToString());
        onFinished();
    }
    float GetXpBarLength(float current, int maxValue)
    {
        float xpLength = 15;
        // The result is the fraction of maxValue times the full width, capped at the full width.
        // For example, 50 of 200 XP on a 400-wide bar gives 100, and 250 of 200 gives 400.
        xpLength = current / maxValue * maxXpWidth;
        xpLength = xpLength >= maxXpWidth ? maxXpWidth : xpLength;
        return xpLength;
    }
    void UpdateXpBarAfterLevelUp()
    {
        var originValue = gameManager.userSystem.previousXp;
        // Stage one fills from the saved XP to the cap returned for level - 1. Stage two fills
        // from zero to the current XP on the current level's cap. The bar and the label run as
        // parallel coroutines.
        var targetValue = gameManager.userSystem.GetNextLevelMaxXP(gameManager.player.level - 1);
        var currentMaxXp = gameManager.userSystem.GetNextLevelMaxXP(gameManager.player.level);
        StartCoroutine(IncrementalFillImg(GetXpBarLength(originValue, targetValue), GetXpBarLength(targetValue, targetValue), xpImage, () =>
        {
            StartCoroutine(IncrementalFillImg(GetXpBarLength(0, currentMaxXp), GetXpBarLength(gameManager.player.totalXp, currentMaxXp), xpImage, () => { }));
        }));
        StartCoroutine(IncrementalValue(originValue, targetValue, xpLabel, xpBarAnim, () =>
        {
            // previousXp is stored only when the second label stage ends.
            StartCoroutine(IncrementalValue(0, gameManager.player.totalXp, xpLabel, xpBarAnim, () => {gameManager.userSystem.previousXp = gameManager.player.totalXp;}));
        }));
    }

    void UpdateGemLabel()
    {
        var originValue = gameManager.userSystem.previousGem;
        StartCoroutine(IncrementalValue(originValue, gameManager.player.totalGems, gemLabel, gemBarAnim, () =>
        {
            gameManager.userSystem.previousGem = gameManager.player.totalGems;
        }));
    }

    void UpdateCoinLabel()
    {
        var originValue = gameManager.userSystem.previousCoin;
        StartCoroutine(IncrementalValue(originValue, gameManager.player.totalCoins, coinLabel, coinBarAnim, () =>
        {
            gameManager.userSystem.previousCoin = gameManager.player.totalCoins;
        }));
    }

    void UpdateXpLabel()
    {
        var originValue = gameManager.userSystem.previousXp;
        var targetValue = gameManager.player.totalXp;
        var maxValue = gameManager.userSystem.GetNextLevelMaxXP(gameManager.player.level);

        // Both coroutines store the same total when they end, whichever finishes first.
        StartCoroutine(IncrementalFillImg(GetXpBarLength(originValue, maxValue), GetXpBarLength(targetValue, maxValue), xpImage, () =>
        {
            gameManager.userSystem.previousXp = gameManager.player.totalXp;
        }));
        StartCoroutine(IncrementalValue(originValue, targetValue, xpLabel, xpBarAnim, () =>
        {
            gameManager.userSystem.previousXp = gameManager.player.totalXp;
        }));
    }

    IEnumerator IncrementalFillImg(float originValue, float targetValue, Image fillImg, Action callback)
    {
        float time = 0f;
        fillImg.rectTransform.SetAnchordWidth(originValue);
        // Runs about two seconds, since time grows by half the frame delta until it passes 1. If
        // the target is not above the origin, the bar stays at originValue and the callback runs
        // at once.
        while (time <= 1 && originValue < targetValue)
        {
            time += Time.deltaTime / 2;
            var currentValue = Mathf.Lerp(originValue, targetValue, time);
            fillImg.rectTransform.SetAnchordWidth(currentValue);
            yield return new WaitForEndOfFrame();
        }
        callback();
    }

    IEnumerator IncrementalValue(int originValue, int targetValue, LocalText displayTxt, Animator anim, Action callBack)
    {
        float time = 0f;
        // The bar blinks only while the number rises. The final text is always targetValue, so a
        // drop or no change just sets the text.
        if (targetValue > originValue)
        {
            anim.SetBool("Blink", true);
        }
        while (time < 1 && originValue < targetValue)
        {
            time += Time.deltaTime / 2;
            int currentValue = Mathf.Lerp(originValue, targetValue, time).ToInt();
            displayTxt.SetText(currentValue.ToString());
            yield return new WaitForEndOfFrame();
        }
        anim.SetBool("Blink", false);
        displayTxt.SetText(targetValue.ToString());
        callBack();
    }

    void InitializeEnergyTimer()
    {
        if (KitchenManager.energy == 0)
        {
            // Seconds left are the regeneration period minus the time since lastEnergyTime, which
            // is parsed as a number and subtracted from the current Unix time. A period of 300
            // with 120 elapsed gives 180, shown as 3:0.
            double UnixTimeInSecond = gameManager.regenerationTime - (KitchenManagerUtility.DateTimeToUnixTime(DateTime.UtcNow) - double.Parse(gameManager.player.lastEnergyTime));
            energyTimer.Current = (float)UnixTimeInSecond;
            energyTimerObject.SetActive(true);
            paused = false;
        }
    }

    void UpdateEnergyLabel()
    {
        energyLabel.SetFormatetText(KitchenManager.energy.ToString(), gameManager.maxEnergyCap);
        // Any nonzero energy hides the countdown and stops it ticking.
        if (KitchenManager.energy != 0)
        {
            energyTimerObject.SetActive(false);
            paused = true;
        }
    }

    int NumberOfUnlockedLevels(System.Collections.Generic.List<LevelData> levels)
    {
        int count = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].isUnlocked) count++;
        }

        return count;
    }

    public override void Back()
    {
        // A tutorial popup blocks back, and an open navigation bar is closed first. Only otherwise
        // does the exit confirmation open.
        if (gameManager.GetPopupInstance<Popup_Tutorial>() != null)
        {
            return;
        }
        else if (navigationBarController != null && navigationBarController.isOpen == true)
        {
            navigationBarController.Close();
            return;
        }

        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.AppClose, "Back");
        gameManager.OpenPopup<Popup_Confirmation>().Setup(KitchenManagerUtility.GetExitConfirmationMessage(), res =>
        {
            if (res)
            {
                AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.AppClose, "Yes");
                gameManager.energyRenegerateEvent.RemoveListener(UpdateEnergyLabel);
                Application.Quit();
            }
            else
            {
                AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.AppClose, "No");
            }
        });
    }

    public void OnClickChefgram()
    {
    }

    public void OnClickVip()
    {
    }

    public void OnClickShop()
    {
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.MapShop);
        // The analytics source depends on the icon shown before the shop opens, since UpdateMap
        // may change it on close.
        if (shopNotificationIcon.gameObject.activeSelf)
        {
            AnalyticsManager.SendShopRoomEventAdjust(LorviRa.AnalyticsEventType.ShopOpen, "Notification", string.Empty);
        }
        else
        {
            AnalyticsManager.SendShopRoomEventAdjust(LorviRa.AnalyticsEventType.ShopOpen, string.Empty, string.Empty);
        }

        gameManager
            .OpenPopup<LorviRa.Presentation.Shop.Resource.Popup_Resources>()
            .Setup((res) =>
            {
                UpdateMap();
            }, "Map");

        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, shopButton.tag, gameManager.TutorialSequenceNumber);
    }

    public void OnClickBook()
    {
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.MapBook);
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, cookingBookButton.tag, gameManager.TutorialSequenceNumber);
        gameManager.OpenPopup<Popup_CookingBook>().Setup(UpdateMap);
    }

    public void OnClickSettings()
    {
        gameManager.OpenPopup<Popup_Settings>().Setup();
    }

    public void OnClickXpBar()
    {
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.MapXp);
    }

    public void OnClickEnergyBar()
    {
        // Only at zero energy does the bar open the warning popup and log a low-energy event
        // tagged with the last won level.
        if (KitchenManager.energy == 0)
        {
            gameManager.OpenPopup<Popup_Warning>().Setup();
            AnalyticData data = gameManager.analyticData;
            AnalyticsManager.SendLowEnergyEventAdjust(LorviRa.AnalyticsEventType.LowEnergyPopupOpen, string.Empty, data.lastLevelWon.ToString(), "energy_bar");
        }
    }

    public void OnClickGoldBar()
    {
        gameManager
            .OpenPopup<LorviRa.Presentation.Shop.Resource.Popup_Resources>()
            .Setup((status) =>
            {
                UpdateMap();
            }, "State_Map").GoToResource(Shop.ResourceType.Gold);
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.MapGold);
    }

    public void OnClickGemBar()
    {
        gameManager
            .OpenPopup<LorviRa.Presentation.Shop.Resource.Popup_Resources>()
            .Setup((status) =>
            {
                UpdateMap();
            }, "State_Map").GoToResource(Shop.ResourceType.Gem);
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.MapGem);
    }

    void UpdateMap()
    {
        // After the shop or book closes, coin and gem labels animate from their saved amounts to
        // the new totals, and the notification icons are recomputed.
        UpdateCoinLabel();
        UpdateGemLabel();
        CheckForNotifications();
    }

    void CheckMapTutorial()
    {
        // When the tutorial was skipped, no tutorial start check is made.
        if (gameManager.tutorialSkipped) return;
        Tutorial.Check(Tutorial.ConditionType.TutorialStart, (UnityEngine.Object)null, gameManager.TutorialSequenceNumber);
    }

    IEnumerator CheckForLevelUpPopup()
    {
        // Finishes once the current popup is no longer a level-up popup.
        yield return new WaitWhile(() => gameManager.CurrentPopup != null && gameManager.CurrentPopup.IsTypeOf<Popup_Levelup>());
    }

    public void OnClickEnegry()
    {
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.MapEnergy);
    }
}
