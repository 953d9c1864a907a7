/*
 * Game-wide manager component that wires up services at startup, runs the timed energy
 * regeneration, and persists profile, analytics, tutorial and notification data. It also exposes
 * developer console commands. Awake sets up the ServiceLocator, registers the first services and
 * replays saved notifications. Start loads the inventory, fills the databases from the configured
 * regions, initialises the profile and energy, picks the current region, saves and loads
 * persistent data, and connects the shop and video-ad models to their purchase and ad back ends
 * before opening the map or an introduction state. SaveProfile is the shared save path, used on
 * quit and by many console commands.
 */
using DevToDev;
using LorviRa;
using LorviRa.Data.PersistentData;
using LorviRa.Development;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Base.MarketFunctionality;
using LorviRa.Foundation.Base.PersistentData;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Game.DailyRewardManagement;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Game.PvP;
using LorviRa.Overlay;
using LorviRa.Presentation;
using LorviRa.Presentation.DailyRewardPresentation;
using LorviRa.Presentation.Map;
using LorviRa.Presentation.PvP;
using Network;
using TelreTro.Console;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace TelreTro
{
    public class Game : GameManager
    {
        [Header("Music")]
        public bool MusicPlaying;

        public int fistDelay = 2;       

        public int delayTimeMin = 10;
        public int delayTimeMax = 10;
       
        public int maxEnergyCap = 10;
        /// <summary>
        /// Seconds between timed regeneration ticks. It is also the base from which
        /// InitializeEnergySystem works out the delay before the first tick.
        /// </summary>
        public int regenerationTime = 900;
        /// <summary>
        /// In seconds; 86400 is 24 hours.
        /// </summary>
        public int vipClientRegenerateTime = 86400;

        [Header("Game Properties:")]
        public InGameConvertorChoice inGameConvertorChoice;
        public InGameConvertorDisplayContent inGameConvertorDisplayContentItem;
        public GearsOfWarPrefab gearsOfWarPrefab;
        public FoodPresenter foodPrefab;
        public ConvertorConfig serveConvertor;

        [HideInInspector]
        public TutorialStatus tutorialStatus;

        /// <summary>
        /// Set only after InitializeEnergySystem has run in Start. Until then UpdateEnergySystem
        /// does nothing, so a resume that comes before startup finishes leaves energy alone.
        /// </summary>
        bool isEnergyInitialized = false;

        public Material glowMaterial;
        public Material glowSpineMaterial;
        public Material grayScaleMaterial;

        [Space(10)]
        public PurchaseSystem purchaseSystem;

        [Space(10)]
        public VideoAdManager videoAdManager;

        public ShopModel shopModel = new ShopModel();

        public VideoAdModel adModel = new VideoAdModel();

        public VideoAdConfig videoAdConfig = new VideoAdConfig();

        public InventoryModel inventoryModel = new InventoryModel();

        public ProfileModel profileModel = new ProfileModel();

        /// <summary>
        /// Registered in Awake ahead of LoadNotificationData, which looks up a
        /// GameNotificationCenter from the ServiceLocator to replay saved notifications.
        /// </summary>
        private readonly BaseGameNotificationCenter gameNotificationCenter = new BaseGameNotificationCenter();

        private SecondChanceManager secondChanceManager;

        public RateUsManager rateUsManager;
        

        /// <summary>
        /// Reads and writes profileModel.player, so assigning here replaces the profile's player
        /// object, as ProfileReset does.
        /// </summary>
        public Player player
        {
            get
            {
                return profileModel.player;
            }
            set
            {
                profileModel.player = value;
            }
        }

        /// <summary>
        /// Kept as an int under "tutorialSkipped": 1 means true, and anything else, including the
        /// default 0 for a missing key, means false.
        /// </summary>
        public bool tutorialSkipped
        {
             get
            {
                return PlayerPrefsEx.GetInt("tutorialSkipped", 0) == 1;
            }
            set
            {
                PlayerPrefsEx.SetInt("tutorialSkipped", value ? 1 : 0);
            }

        }

        public int TutorialSequenceNumber
        {
            get
            {
                // Starts at sequence 1 when nothing has been stored yet.
                return PlayerPrefsEx.GetInt("tutorialStatus", 1);
            }
            set
            {
                PlayerPrefsEx.SetInt("tutorialStatus", value);
            }
        }

        public bool IsEnergyAdAvailable
        {
            get
            {
                // A missing key counts as available, because the default read is 1.
                return PlayerPrefsEx.GetInt("adEnergy", 1) == 1;
            }
            set
            {
                PlayerPrefsEx.SetInt("adEnergy", value ? 1 : 0);
            }
        }
        [Header("Regions:")]

        public List<RegionConfig> regions;
        

        [HideInInspector]
        public BaseData baseData = new BaseData();

        public UserSystemConfig userSystemConfig;
        public UserSystemModel userSystem = new UserSystemModel();

        /// <summary>
        /// ServiceLocator.Init must run before any Register call. The notification center is
        /// registered before LoadNotificationData, which reads from it. Unity is then asked for 60
        /// frames per second.
        /// </summary>
        void Awake()
        {
            Console.Logger.Enabled = true;

            ServiceLocator.Init();
            ServiceLocator.Register(gameNotificationCenter);

            secondChanceManager = new SecondChanceManager(Game.gameManager);
            ServiceLocator.Register(secondChanceManager);

            rateUsManager = new RateUsManager(Game.gameManager);

            ServiceLocator.Register(new BazaarFunctionalityManager());
            
            LoadNotificationData();

            Application.targetFrameRate = 60;
        }

        /// <summary>
        /// Order matters here. FoodsDatabase and RecipeDatabase must exist before the region loop
        /// fills them, and a region must be unlocked before the current region is picked. The
        /// tertiary services are registered between the first Save and the Load.
        /// </summary>
        void Start()
        {
            LocalNotificationModel.Initilize();

            InitializeAnalyticsData();

            inventoryModel.LoadInventoryItems();

            ServiceLocator.Register(new FoodsDatabase());
            ServiceLocator.Register(new RecipeDatabase());
            // Every configured region adds its foods and recipes, not only the regions the player
            // has unlocked.
            foreach (RegionConfig region in Game.gameManager.regions)
            {
                ServiceLocator.Find<FoodsDatabase>().AddFoodsFromRegion(region);
                ServiceLocator.Find<RecipeDatabase>().AddRecipesInRegion(region);
            }

            ServiceLocator.Register(new PowerUpsDatabase());
            ServiceLocator.Register(new MegaIngredientDatabase());
            ServiceLocator.Register(new AvatarDatabase());
            ServiceLocator.Register(new LeagueDatabase());            

            ServiceLocator.Register(new PvpBaseDataManager());

            profileModel.InitializeProfile();
            
            inventoryModel.InitializeConvertors();

            InitializeEnergySystem();
            isEnergyInitialized = true;

            userSystem.Setup(userSystemConfig);

            // A profile with no regions gets the first configured region unlocked before the
            // current region is chosen below.
            if (Game.gameManager.player.regions.Count == 0)
            {
                KitchenManager.UnlockRegion(Game.gameManager.regions[0]);
            }                

            // The current region is chosen from the player's unlocked regions by regionRef.id
            // through MonoEx.FindMax.
            KitchenManager.region = MonoEx.FindMax(
                    Game.gameManager.player.regions,
                    (RegionData x) => x.regionRef.id
                ).regionRef;

            // Saves the state built so far. RegisterTertiaryServices then adds the
            // ConsumableInventory loader, and only after that does Load run.
            ServiceLocator.Find<PersistentDataManager>().Save();

            RegisterTertiaryServices();

            ServiceLocator.Find<PersistentDataManager>().Load();

            // The shop receives a purchase callback that passes the item SKU and price to
            // purchaseSystem. The market result is routed back to shopModel.OnMarketPurchase with
            // the original item id.
            shopModel.Setup(
                Game.gameManager,
                (int itemId, string itemSku, int itemPrice) =>
                    purchaseSystem.Purchase(
                        itemSku,
                        itemPrice,
                        (bool success, string msg) =>
                            shopModel.OnMarketPurchase(itemId, success, msg)
                        )
                );

            // purchaseSystem is initialised with the shop's SKU list only after shopModel.Setup
            // has run.
            purchaseSystem.Initialize(shopModel.GetSkuList());

            // Ads follow the same pattern: the provider enum is passed to videoAdManager as an
            // int, and the outcome returns to adModel.OnVideoDisplayed with the original reason.
            adModel.Setup(
                videoAdConfig,
                (VideoAdModel.AdReason adReason, VideoAdConfig.Provider adProvider) => 
                    videoAdManager.ShowVideoAd(adReason, (int)adProvider,
                            (bool success, string msg) => adModel.OnVideoDisplayed(adReason, success, msg)
                        )
                );        
                
            AnalyticsManager.SendUserSnapshotEvent();
            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.GameStart);
            
            // current user balance to calculate diff if balance has been increased
            // Should be called in the initialize
            Game.gameManager.userSystem.previousCoin = Game.gameManager.player.totalCoins;
            Game.gameManager.userSystem.previousGem = Game.gameManager.player.totalGems;
            Game.gameManager.userSystem.previousXp = Game.gameManager.player.totalXp;

            // The mere presence of the ShowOldUserIntroduction key, whatever its value, opens the
            // introduction state and skips the map transition.
            if (PlayerPrefsEx.HasKey("ShowOldUserIntroduction"))
            {
                Game.gameManager.OpenState<OldUserIntroductionState>();
                return;
            }

            ServiceLocator.Find<GameStateTransitionManager>().GoToMap(false);
        }

        /// <summary>
        /// Restores the analytics counters from JSON, or starts with zeroed ones, then writes them
        /// straight back so the Analytics_Data key exists after startup.
        /// </summary>
        private void InitializeAnalyticsData()
        {
            var dataJson = PlayerPrefsEx.GetString("Analytics_Data", string.Empty);
            if (dataJson.HasContent())
                analyticData = JsonUtility.FromJson<AnalyticData>(dataJson);
            else
                analyticData = new AnalyticData();

            PlayerPrefsEx.SetString("Analytics_Data", JsonUtility.ToJson(analyticData));
        }

        /// <summary>
        /// First delay = regenerationTime - (now - lastEnergyTime), with both times in Unix
        /// seconds. With 900 and a last regeneration 300 s ago, the first tick comes after 600 s
        /// and then every 900 s. player.lastEnergyTime is a string; double.Parse throws if it is
        /// empty or not numeric.
        /// </summary>
        public void InitializeEnergySystem()
        {
            KitchenManager.InitializeEnergy();

            var timeSinceLastRegeneratedInSeconds = regenerationTime - (KitchenManagerUtility.DateTimeToUnixTime(DateTime.UtcNow) - double.Parse(player.lastEnergyTime));
            // InvokeRepeating finds the method by its name string, so renaming
            // RegenerateEnergyByTime would stop the timer.
            InvokeRepeating("RegenerateEnergyByTime", (float)timeSinceLastRegeneratedInSeconds, regenerationTime);
        }

        /// <summary>
        /// Each timer tick tries three regenerations. The Timing sink event is sent only for those
        /// that KitchenManager reports as successful.
        /// </summary>
        private void RegenerateEnergyByTime()
        {
            for (int i = 0; i < 3; i++)
            {
                RegenerateEnergy(delegate
                {
                    AnalyticsManager.SendSinkResourceEventAdjust("energy", "Timing", "1");
                });
            }
        }

        /// <summary>
        /// energyRenegerateEvent and the callback fire only when KitchenManager reports success. A
        /// failed regeneration triggers neither, so callers' analytics count only real gains.
        /// </summary>
        public void RegenerateEnergy(Action callback)
        {            
                KitchenManager.RegenerateEnergy(DateTime.UtcNow, 
                    (bool res) =>
                    {
                        if(res){

                            energyRenegerateEvent.Invoke();

                            callback.Invoke();
                        }
                    });
        }


        /// <summary>
        /// Re-runs KitchenManager.InitializeEnergy when the app resumes, but only once Start has
        /// set up the energy system.
        /// </summary>
        void UpdateEnergySystem()
        {
            if (isEnergyInitialized)
            {
                KitchenManager.InitializeEnergy();
            }
        }

        /// <summary>
        /// Time.time counts seconds since startup, so the whole run is added, rounded up (12.3
        /// becomes 13). This happens before SaveProfile so the new total is stored.
        /// </summary>
        void OnApplicationQuit()
        {
            gameManager.analyticData.timeInSession += Math.Ceiling(Time.time);
            SaveProfile();
            LocalNotificationModel.SchedulePushNotification(gameManager);
        }

        /// <summary>
        /// Pausing schedules push notifications and logs a minimise event. Resuming refreshes
        /// energy and re-initialises local notifications.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                LocalNotificationModel.SchedulePushNotification(gameManager);
                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.AppClose, "Minimize");
            }
            else
            { 
                UpdateEnergySystem();
                LocalNotificationModel.Initilize();
            }
        }        

        /// <summary>
        /// Falls back to a new TutorialStatus when the key is missing or holds an empty string.
        /// </summary>
        void LoadTutorialStatus()
        {
            var dataJson = PlayerPrefsEx.GetString("TutorialStatus", string.Empty);
            if (dataJson.HasContent())
                tutorialStatus = JsonUtility.FromJson<TutorialStatus>(dataJson);
            else
                tutorialStatus = new TutorialStatus();
        }

        /// <summary>
        /// Writes the profile, then the analytics and tutorial JSON, then persistent data, then the
        /// notification snapshot. baseData is not part of this and is stored only by SaveBaseData.
        /// </summary>
        public void SaveProfile()
        {
            profileModel.SaveProfile();

            string dataJson = JsonUtility.ToJson(analyticData);
            PlayerPrefsEx.SetString("Analytics_Data", dataJson);

            dataJson = JsonUtility.ToJson(tutorialStatus);
            PlayerPrefsEx.SetString("TutorialStatus", dataJson);

            ServiceLocator.Find<PersistentDataManager>().Save();
            SaveNotificationData();
        }

        /// <summary>
        /// Stores baseData as JSON under base_data. SaveProfile does not include it, so it has to
        /// be called on its own.
        /// </summary>
        public void SaveBaseData()
        {
            string baseDataJson = JsonUtility.ToJson(baseData);
            PlayerPrefsEx.SetString("base_data", baseDataJson);
        }

        [HideInInspector]
        public UnityEvent energyRenegerateEvent = new UnityEvent();

        [HideInInspector]
        public UnityEvent coinChangeEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent gemChangeEvent = new UnityEvent();

        [Serializable]
        public class BaseData
        {
            public string lastVIPClientTime = string.Empty;

            public List<VipClientData> vipClientDatas = new List<VipClientData>();
        }

        [HideInInspector]
        public AnalyticData analyticData;

        [HideInInspector]
        public long installDateTime = 0;

        /// <summary>
        /// Public fields so JsonUtility can store the object under Analytics_Data. timeInSession
        /// builds up across runs in OnApplicationQuit.
        /// </summary>
        [Serializable]
        public class AnalyticData
        {
            public int matchId = 0;
            public int starsEarned = 0;
            public int levelsPlayed = 0;
            public int levelsPassed = 0;
            public double timeInSession = 0;
            public double timeInKitchen = 0;
            public int adWatched = 0;
            public int lastLevelWon = 0;
            public int lastStarWon = 0;
            public int amountPurchase = 0;
        }

        #region Notification

        /// <summary>
        /// Takes every tag with its notification ids from the GameNotificationCenter and stores
        /// them as one JSON string under GameNotifications, the form LoadNotificationData reads
        /// back.
        /// </summary>
        private void SaveNotificationData()
        {
            var service = ServiceLocator.Find<GameNotificationCenter>();
            var tags = service.GetTags();
            var data = new NotificationData();
            foreach (var tag in tags)
            {
                var ids = service.GetNotifications(tag);
                data.notificationItems.Add(new NotificationData.NotificationItem(tag, ids));
            }

            var serialized = JsonUtility.ToJson(data);
            PlayerPrefsEx.SetString("GameNotifications", serialized);
        }

        /// <summary>
        /// Replays each stored id through Notify with its tag to rebuild the center's contents. It
        /// returns early when nothing has been stored.
        /// </summary>
        private void LoadNotificationData()
        {
            var data = PlayerPrefsEx.GetString("GameNotifications", string.Empty);
            if (data.IsNullOrEmpty())
            {
                return;
            }

            var deserialized = JsonUtility.FromJson<NotificationData>(data);
            var service = ServiceLocator.Find<GameNotificationCenter>();
            foreach (var item in deserialized.notificationItems)
            {
                foreach (var id in item.ids)
                {
                    service.Notify(item.tag,id);
                }
            }
        }
        
        [Serializable]
        public class NotificationData
        {
            public List<NotificationItem> notificationItems;

            /// <summary>
            /// The list is created here so SaveNotificationData can add items to a new instance
            /// right away.
            /// </summary>
            public NotificationData()
            {
                notificationItems = new List<NotificationItem>();
            }

            /// <summary>
            /// One tag with its notification ids. It is serializable so it nests inside
            /// NotificationData's JSON.
            /// </summary>
            [Serializable]
            public struct NotificationItem
            {
                public string tag;
                public List<string> ids;

                public NotificationItem(string tag, List<string> ids)
                {
                    this.tag = tag;
                    this.ids = ids;
                }
            }
        }

        #endregion

        #region Tertiary Services

        /// <summary>
        /// Called from Start between the persistent Save and Load, after the core services have
        /// been registered.
        /// </summary>
        private void RegisterTertiaryServices()
        {
            ServiceLocator.Register(new ConsumableInventory());
            RegisterTertiaryPersistentLoaders();
        }

        /// <summary>
        /// The loader is bound to the ConsumableInventory looked up here, so the inventory must be
        /// registered before this runs.
        /// </summary>
        private void RegisterTertiaryPersistentLoaders()
        {
            var persistentDataManager = ServiceLocator.Find<PersistentDataManager>();
            persistentDataManager.Register(new ConsumableInventoryPersistentLoader(ServiceLocator.Find<ConsumableInventory>()));
        }

        #endregion 

        #region Console Commands

        #region profile

        /// <summary>
        /// With a negative index (the default -1), every level of the current region is unlocked;
        /// otherwise only the first index levels are. For example, index 3 unlocks levels 0, 1 and
        /// 2.
        /// </summary>
        [Console("levels", "unlock")]
        public static void Unlock(int index = -1)
        {
            for (int i = 0; i < KitchenManager.region.levels.Count; i++)
            {
                if (i < index || index < 0)
                    KitchenManager.UnlockLevel(KitchenManager.region.levels[i]);
            }
            Debug.Log("Levels unlocked!");
        }

        /// <summary>
        /// Replaces the player with a new Player and saves it at once.
        /// </summary>
        [Console("profile", "reset")]
        public static void ProfileReset()
        {
            Game.gameManager.player = new Player();
            Game.gameManager.SaveProfile();
            Debug.Log("profile has been reset!");
        }

        #region reset tutorial

        [Console("tutorial", "reset")]
        public static void TutorialReset()
        {
            Tutorial.ResetTutorial();
        }

        /// <summary>
        /// Stores the sequence number first, then asks Tutorial to reset that sequence.
        /// </summary>
        [Console("tutorial", "resetSequence")]
        public static void TutorialReset(int sequenceNumber)
        {
            gameManager.TutorialSequenceNumber = sequenceNumber;
            Tutorial.ResetSequence(sequenceNumber); 
        }
        #endregion

        /// <summary>
        /// Ten regeneration attempts, each sending a CheatCode sink event only when it succeeds.
        /// </summary>
        [Console("more", "energy")]
        public static void MoreEnergy()
        {
            for (int i = 0; i < 10; i++)
            {
                Game.gameManager.RegenerateEnergy(delegate
                {
                    AnalyticsManager.SendSinkResourceEventAdjust("energy", "CheatCode", "1");
                });
            }
        }

        /// <summary>
        /// Adds 2000 coins through SetTotalCoin, tagged "Console", then saves.
        /// </summary>
        [Console("more", "gold")]
        public static void MoreGold()
        {
            Game.gameManager.player.SetTotalCoin(Game.gameManager.player.totalCoins + 2000, "Console");
            Game.gameManager.SaveProfile();
        }

        [Console("more", "gem")]
        public static void MoreGem()
        {
            Game.gameManager.player.SetTotalGem(Game.gameManager.player.totalGems + 14, "Console");
            Game.gameManager.SaveProfile();
        }

        /// <summary>
        /// Adds amount straight to totalXp, so a negative amount lowers it.
        /// </summary>
        [Console("more", "xp")]
        public static void MoreXp(int amount)
        {
            Game.gameManager.player.totalXp += amount;
            Game.gameManager.SaveProfile();
        }

        /// <summary>
        /// List.Find returns null when no level in the current region has that levelIndex.
        /// </summary>
        [Console("map", "unlocklevel")]
        public static void UnlockLevel(int index)
        {
            LevelConfig level = KitchenManager.region.levels.Find(x => x.levelIndex == index);
            KitchenManager.UnlockLevel(level);
            Debug.Log(level.levelIndex + " unlocked!");
        }

        /// <summary>
        /// levelNum starts at 1 while pinPoints starts at 0, so level 1 uses pinPoints[0]. A
        /// GameObject named State_Map must exist in the scene.
        /// </summary>
        [Console("map", "unlock")]
        public static void UnlockMapPuzzle(int levelNum)
        {
            var mpState = GameObject.Find("State_Map").GetComponent<State_Map>();
            if (mpState)
            {
                var pinPoint = mpState.mapPresenter.pinPoints[levelNum - 1];
                foreach(var building in pinPoint.relatedBuildings)
                {
                    building.Activate();
                }
            }
        }

        [Console("tutorial", "skip")]
        public static void SkipTutorial()
        {
            Game.gameManager.tutorialSkipped = true;
        }

        /// <summary>
        /// Empties the owned convertor items and marks each current convertor as having no item,
        /// with level -1, then saves.
        /// </summary>
        [Console("reset", "convertors")]
        public static void ResetConvertors()
        {
            Game.gameManager.player.ownedConvertorItems.Clear();

            foreach (ConvertorData data in Game.gameManager.player.currentConvertors)
            {
                data.convertorLevel = -1;
                data.convertorItemRef = null;
            }
            Game.gameManager.SaveProfile();
        }

        /// <summary>
        /// Sets the total outright and fires gemChangeEvent before saving. SetGem below does
        /// neither of the last two.
        /// </summary>
        [Console("change", "gem")]
        public static void ChangeGem(int amount)
        {
            Game.gameManager.player.SetTotalGem(amount, "Console");
            Game.gameManager.gemChangeEvent.Invoke();
            Game.gameManager.SaveProfile();
        }

        /// <summary>
        /// Same as ChangeGem but for coins, firing coinChangeEvent. SetGold below neither fires the
        /// event nor saves.
        /// </summary>
        [Console("change", "gold")]
        public static void ChangeGold(int amount)
        {
            Game.gameManager.player.SetTotalCoin(amount, "Console");
            Game.gameManager.coinChangeEvent.Invoke();
            Game.gameManager.SaveProfile();
        }

        /// <summary>
        /// Adds amount of the mega ingredient referenced by the player's first megaIngredients
        /// entry, so that list must not be empty.
        /// </summary>
        [Console("change", "salt")]
        public static void ChangeSalt(int amount)
        {
            var consumableInventory = ServiceLocator.Find<ConsumableInventory>();
            
            consumableInventory.Add(
                new ConsumableMegaIngredient(Game.gameManager.player.megaIngredients[0].megaIngredientRef), 
                amount);
            Game.gameManager.SaveProfile();
        }

        [Console("Music", "Toggle")]
        public static void ToggleMusic()
        {
            ServiceLocator.Find<GameSoundService>().ToggleMusicMuteness();
        }

        [Console("SFX", "Toggle")]
        public static void ToggleSFX()
        {
            ServiceLocator.Find<GameSoundService>().ToggleSFXMuteness();
        }

        [Console("consume", "energy")]
        public static void ConsumeEnergy(int amount)
        {
            KitchenManager.ConsumeEnergy(amount);
        }

        /// <summary>
        /// Time.timeScale: 0 stops scaled time, 1 is normal speed and 2 runs twice as fast.
        /// </summary>
        [Console("game", "ScaleTime")]
        public static void ScaleTime(float scale)
        {
            Time.timeScale = scale;
        }

        [Console("Game", "Log")]
        public static void LogMessage(string message)
        {
            ServiceLocator.Find<InGameMessageLogger>().Log(message);
        }

        /// <summary>
        /// Clears all three star flags, then sets them cumulatively: star 2 sets the first two, and
        /// star 0 or less leaves all three cleared. Only levels already in the current region's
        /// levelsUnlocked can be found.
        /// </summary>
        [Console("reset", "stage")]
        public static void ResetStage(int stage, int star)
        {
            var level = KitchenManager.regionData.levelsUnlocked.Find(x => x.levelRef.levelIndex == stage);
            level.isUnoStarPassed = false;
            level.isDueStarPassed = false;
            level.isTreStarPassed = false;
            if (star >= 1)
                level.isUnoStarPassed = true;
            if (star >= 2)
                level.isDueStarPassed = true;
            if (star >= 3)
                level.isTreStarPassed = true;
        }

        [Console("Game", "OpenSetting")]
        public static void OpenSettings()
        {
            Game.gameManager.OpenPopup<Popup_Settings>().Setup();
        }

        [Console("Game", "SetGold")]
        public static void SetGold(int amount)
        {
            Game.gameManager.player.SetTotalCoin(amount, "Console");
        }

        [Console("Game", "SetGem")]
        public static void SetGem(int amount)
        {
            Game.gameManager.player.SetTotalGem(amount, "Console");
        }

        [Console("Game", "OpenReward")]
        public static void OpenReward()
        {
            Game.gameManager.OpenPopup<Popup_DailyReward>().Setup();
        }

        /// <summary>
        /// Unlocks each configured region from the player's current region count up to index
        /// inclusive. With 2 regions owned and index 4, regions 2, 3 and 4 are unlocked. An index
        /// below the count changes nothing.
        /// </summary>
        [Console("Region", "SetLock")]
        public static void SetRegionLock(int index, bool islock)
        {
            if (index >= Game.gameManager.player.regions.Count)
            {
                var start = Game.gameManager.player.regions.Count;
                for (int i = start; i <= index; i++)
                {
                    KitchenManager.UnlockRegion(Game.gameManager.regions[i]);
                }
            }
        }

        [Console("Log", "Consumables")]
        public static void LogConsumableItems()
        {
            var inventory = ServiceLocator.Find<ConsumableInventory>();
            foreach (KeyValuePair<ConsumableType, int> pair in inventory.GetConsumableInventory())
            {
                Debug.LogFormat("{0}:{1}", pair.Key.ToString(), pair.Value);
            }
        }

        /// <summary>
        /// The snapshot commands pass their slot index straight to PersistentDataBackuper.
        /// </summary>
        [Console("Dev", "DataSnapShot")]
        public static void SaveDataSnapShot(int index)
        {
            PersistentDataBackuper.Instance().Save(index);
        }

        [Console("Dev", "LoadSnapshot")]
        public static void LoadSnapShotAtStartup(int index)
        {
            PersistentDataBackuper.Instance().LoadOnNextStartup(index);
        }

        [Console("Dev", "ShareSnapshot")]
        public static void ShareDataSnapShot(int index)
        {
            PersistentDataBackuper.Instance().ShareSnapShot(index);
        }

        /// <summary>
        /// Copies a file's bytes into PlayerPrefsEx storage under destinationPath and logs the byte
        /// count. WriteToExternal below does the reverse.
        /// </summary>
        [Console("Dev", "WriteToInternal")]
        public static void WriteToInternal(string sourcePath, string destinationPath)
        {
            var bytes = File.ReadAllBytes(sourcePath);
            Debug.Log(bytes.Length);
            PlayerPrefsEx.SaveData(destinationPath, bytes);
        }

        [Console("Dev", "WriteToExternal")]
        public static void WriteToExternal(string sourcePath, string destinationPath)
        {
            var bytes = PlayerPrefsEx.LoadData(sourcePath);
            Debug.Log(bytes.Length);
            File.WriteAllBytes(destinationPath, bytes);
        }

        /// <summary>
        /// This command and the three after it need a GameplayStatisticsTracker in the scene,
        /// because FindObjectOfType returns null when there is none.
        /// </summary>
        [Console("Dev", "LogGameStat")]
        public static void LogGameStatistics()
        {
            Debug.Log(string.Join(Environment.NewLine, FindObjectOfType<GameplayStatisticsTracker>().Logs().ToArray()));
        }

        [Console("Dev", "ShareGameStat")]
        public static void ShareGameStatistics()
        {
            new NativeShare().SetText(
                string.Join(Environment.NewLine, FindObjectOfType<GameplayStatisticsTracker>().Logs().ToArray())
                ).Share();
        }

        [Console("Dev", "EnableGameStat")]
        public static void EnableStaticTracker()
        {
            FindObjectOfType<GameplayStatisticsTracker>().Init(true);
        }

        [Console("Dev", "ClearGameStat")]
        public static void ClearGameStatistics()
        {
            FindObjectOfType<GameplayStatisticsTracker>().ClearLogs();
        }

        /// <summary>
        /// Feeds fake real-time messages to ServerManager as if they had been received. 0 sends a
        /// match-made event with avatarId 1, 1 a ready event, 2 the match-made code with a ready
        /// payload, and 4 a deliver event with recipeId 1903. Any other value does nothing.
        /// </summary>
        [Console("PVP", "SendData")]
        public static void SetRealTimeData(int i)
        {
            var serverManager = ServiceLocator.Find<ServerManager>();
            switch (i)
            {
                case 0:
                    RealTimeMatchMadeEvent tempEvent = new RealTimeMatchMadeEvent();
                    tempEvent.avatarId = 1;
                    serverManager.OnRealTimeMessageRecieved(new RealTimeMatchMadeEvent().GetCode(), tempEvent.GetJsonString());
                    break;
                case 1:
                    serverManager.OnRealTimeMessageRecieved(new RealTimeReadyEvent().GetCode(), new RealTimeReadyEvent().GetJsonString());
                    break;
                case 2:
                    serverManager.OnRealTimeMessageRecieved(new RealTimeMatchMadeEvent().GetCode(), new RealTimeReadyEvent().GetJsonString());
                    break;
                case 4:
                    RealTimeDeliverEvent deliverEvent = new RealTimeDeliverEvent();
                    deliverEvent.recipeId = 1903;
                    serverManager.OnRealTimeMessageRecieved(new RealTimeDeliverEvent().GetCode(), deliverEvent.GetJsonString());
                    break;
            }
        }
        
        /// <summary>
        /// Closes the open popup if there is one, and otherwise the current state.
        /// </summary>
        [Console("Game", "ForceClose")]
        public static void ForceClose()
        {
            if (gameManager.CurrentPopup != null)
            {
                gameManager.CurrentPopup.Close();
            }
            else
            {
                gameManager.CurrentState.Close();
            }
        }

        [Console("PVP", "LogUserID")]
        public static void PVPLogPlayerID()
        {
            Debug.LogFormat("User ID: {0}", ServiceLocator.Find<PvpProfileManager>().GetUserProfileData().UserId);
        }

        [Console("PVP", "OpenAvatarSelection")]
        public static void OpenAvatarSelection()
        {
            gameManager.OpenState<State_AvatarSelection>();
        }

        [Console("PVP", "DisconnectRealTime")]
        public static void DisconnectRealTime()
        {
            ServiceLocator.Find<ServerManager>().RealtimeServer().ResetAll();
        }
        #endregion

        #endregion
    }
}
