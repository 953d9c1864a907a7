/*
 * Bootstraps the game as a single persistent object: the first Main becomes the static instance
 * and survives scene loads, and any later copy destroys itself. Startup runs as a chain of
 * callbacks. Primary services are registered and saved data is loaded at once. When the splash
 * screen fires its start-up action, saved data is migrated, the user cohort is assigned and remote
 * balance data is requested. Only then are secondary services registered and the splash ended.
 * Each step receives the next as an Action, so an asynchronous step such as cohort assignment or
 * balance fetching holds back the rest of startup until it calls back.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using TelreTro;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using LorviRa.Data;
using LorviRa.Data.Configuration;
using LorviRa.Foundation.Unity.SplitTesting;
using LorviRa.Foundation.Base;
using LorviRa.Game;
using LorviRa.Data.PersistentData;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.PersistentData;
using LorviRa.Foundation.Base.PersistentDataTransformation;
using LorviRa.Foundation.Base.PlatformFunctionality;
using LorviRa.Foundation.Base.SplitTesting;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Foundation.Unity.PlatformFunctionality;
using LorviRa.Foundation.Unity.Server;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Game.PvP;
using LorviRa.Presentation;
using Network;

namespace LorviRa
{
    public class Main : MonoBehaviour
    {
        public int buildSaveVersion;
        public bool enablePersistentDataBackuper;

        /// <summary>
        /// Set by the first Main to run Init; a non-null value marks every later instance as a
        /// duplicate.
        /// </summary>
        public static Main main;

        public GameObject primaryServicesContainer;
        public GameObject secondaryCommonServicesContainer;

        public UnityEvent onPrimaryServicesInitialized;
        public UnityEvent onMainInitialized;

        private void Awake()
        {
            Init();
        }

        public void Init()
        {
            if (main == null)
            {
                main = this;
                DontDestroyOnLoad(gameObject);

                // This runs before RegisterPrimaryServices, which is where
                // PersistentDataManager.Load is first called.
                var backuper = Development.PersistentDataBackuper.Instance();
                backuper.SetEnabled(enablePersistentDataBackuper);
                backuper.TryLoadBackup();

                // The continuation is empty because the remaining steps are not chained here; they
                // are handed to the splash screen just below.
                RegisterPrimaryServices(() => { });
                SplashScreen.SetStartUpAction(() =>
                {
                    TransformPersistentData(() =>
                    {
                        ManageUserCohort(() =>
                        {
                            RequestBalanceData(() =>
                            {
                                InitRestOfTheGame();
                            });
                        });
                    });
                });
                // With auto transition off, the splash waits for EndSplashWithDelay at the end of
                // InitRestOfTheGame.
                SplashScreen.DisableAutoTransitionToGameScene();
                SceneManager.LoadScene("SplashScreen");
            }
            else
                DestroyImmediate(gameObject);

            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.AppOpen);
            AnalyticsManager.SendFirstTimeEventAdjust(AnalyticsEventType.FlagFirstOpen);
        }

        private void TransformPersistentData(Action nextTask)
        {
            BasicPersistentDataTransformationManager basicTransformationManager =
                new BasicPersistentDataTransformationManager();

            int loadedSaveVersion = KitchenPersistentDataTransformationInitializer.DetermineSavedSaveVersion();
            Debug.LogFormat(this, "Loaded Save Version: {0} | Build Save Version: {1}", loadedSaveVersion,
                           buildSaveVersion);
            // A negative version means nothing was saved, so a fresh install skips both migration
            // and writing a version.
            if (loadedSaveVersion >= 0)
            {
                basicTransformationManager.SetSaveVersions(loadedSaveVersion, buildSaveVersion);
                KitchenPersistentDataTransformationInitializer.Init(basicTransformationManager);
                basicTransformationManager.Transfom();

                var saveVersionConfigurer = new SaveVersionPersistentLoader(buildSaveVersion);
                // The build version is written only after transforming, so the next launch reads
                // it as the saved version.
                saveVersionConfigurer.Save();
            }

            nextTask.Invoke();
        }

        private void ManageUserCohort(Action nextTask)
        {
            var userCohortAssignmentManager = ServiceLocator.Find<UserCohortAssignmentManager>();
            userCohortAssignmentManager.ManageUserCohort(nextTask);
        }

        private void RegisterPrimaryServices(Action nextTask)
        {
            // Clearing before Init means a repeated call starts from an empty registry.
            ServiceLocator.Clear();
            ServiceLocator.Init();

            var unityConfigurationManager = primaryServicesContainer.GetComponentInChildren<UnityConfigurationManager>();
            // The configuration manager is initialised and registered first because
            // ShoudUseFakeServerCommuncationManager finds it through ServiceLocator.
            // RegisterServicesIn skips ConfigurationManager instances so it is not registered a
            // second time.
            unityConfigurationManager.Init();
            ServiceLocator.Register(unityConfigurationManager);
			RegisterServicesIn(primaryServicesContainer);

            ServiceLocator.Register(new DeviceClock());
            ServiceLocator.Register(new BasicPersistentDataManager());

            ServiceLocator.Register(new AndroidDeviceInformation());
            ServiceLocator.Register(new GameEventManager());
            ServiceLocator.Register(new UnityServerConnection());
            ServiceLocator.Register(new AndroidPlatformFunctionalityManager());

            if (ShoudUseFakeServerCommuncationManager())
                ServiceLocator.Register(new FakeSplitTestServerCommunicator());
            else
                ServiceLocator.Register(new UnitySplitTestServerCommunicator());

            // Depends on whichever split-test communicator was registered just above, so the order
            // of these lines matters.
            ServiceLocator.Register(new UserCohortAssignmentManager(ServiceLocator.Find<SplitTestServerCommunicator>()));
            ServiceLocator.Register(new RemoteBalanceManager());
            ServiceLocator.Register(new GameClock());
            ServiceLocator.Register(new ServerManager());
            ServiceLocator.Register(new HttpExceptionManager());
            ServiceLocator.Register(new RealTimeExceptionManager());
            ServiceLocator.Register(new PvpProfileManager());
            // The loaders look up the cohort manager, the sound service and the balance manager,
            // so all of them must already be registered. GameSoundService comes from the container
            // scan.
            RegisterPimaryPersistentLoaders();

            // This load covers only the primary loaders; InitRestOfTheGame loads again after the
            // secondary loaders are added.
            ServiceLocator.Find<PersistentDataManager>().Load();
            onPrimaryServicesInitialized.Invoke();
            nextTask.Invoke();
        }

        private bool ShoudUseFakeServerCommuncationManager()
        {
            var configurationManager = ServiceLocator.Find<ConfigurationManager>();
            var fakeServerCommunicationManager = configurationManager.FindConfigurer<FakeSplitTestServerCommunicator>() as FakeServerCommunicationManagerConfigurer;
            // Uses the real communicator unless a configurer of the expected type exists and has
            // useFakeServer set.
            return fakeServerCommunicationManager != null && fakeServerCommunicationManager.useFakeServer;
        }

        private void RequestBalanceData(Action nextTask)
        {
            var remoteBalanceManager = ServiceLocator.Find<RemoteBalanceManager>();
            remoteBalanceManager.InitializeServerData(nextTask);
        }

        private void InitRestOfTheGame()
        {
            // Saves the state held by the primary loaders before the secondary loaders are
            // registered.
            ServiceLocator.Find<PersistentDataManager>().Save();

            RegisterSecondaryServices();
            ServiceLocator.Find<TimeManager>().RegisterChannel(State_InGame.generalGameplayTimeChannel);
            ServiceLocator.Find<TimeManager>().RegisterChannel(State_InGame.customerTimeChannel);
            // The secondary channel is nested under the general gameplay channel, so the parent is
            // registered first.
            ServiceLocator.Find<TimeManager>().RegisterChannelToParent(State_InGame.secondaryTimeChannel, State_InGame.generalGameplayTimeChannel);
            InitGame();
            InitOverlays();
            onMainInitialized.Invoke();

            // This second load gives the loaders added by RegisterSecondaryServices their saved
            // data.
            ServiceLocator.Find<PersistentDataManager>().Load();
            SplashScreen.EndSplashWithDelay();

            Debug.Log("----------------- Game Started" + "-----------------");
        }
        
        private void InitOverlays()
        {

        }

        private void InitGame()
        {
        }

        private void RegisterSecondaryServices()
        {
            RegisterServicesIn(secondaryCommonServicesContainer);

            ServiceLocator.Register(new GameStateTransitionManager());
            ServiceLocator.Register(new DailyRewardManager());
            ServiceLocator.Register(new CustomerRecipeRelationDatabase());
            RegisterSecondaryPersistentLoaders();
        }

        private void RegisterServicesIn(GameObject container)
        {
            // Without includeInactive, GetComponentsInChildren returns only components on active
            // objects, including the container itself.
            var services = container.transform.GetComponentsInChildren<Service>();
            foreach (var service in services)
            {
                // Configuration managers are skipped because RegisterPrimaryServices registers one
                // explicitly.
                if (service is ConfigurationManager) continue;

                ServiceLocator.Register(service);
            }
        }

        private void RegisterPimaryPersistentLoaders()
        {
            var persistentDataManager = ServiceLocator.Find<PersistentDataManager>();

            persistentDataManager.Register(new CohortAssignmentManagerPersistentLoader(ServiceLocator.Find<UserCohortAssignmentManager>()));
            persistentDataManager.Register(new GameSoundServicePersistentLoader(ServiceLocator.Find<GameSoundService>()));
            persistentDataManager.Register(new ServerBalanceConfigInitializerPersistentLoader(ServiceLocator.Find<RemoteBalanceManager>()));
            persistentDataManager.Register(new SaveVersionPersistentLoader(buildSaveVersion));
        }

        private void RegisterSecondaryPersistentLoaders()
        {
            var persistentDataManager = ServiceLocator.Find<PersistentDataManager>();

            persistentDataManager.Register(new DailyRewardManagementPersistentLoader(ServiceLocator.Find<DailyRewardManager>()));
            persistentDataManager.Register(new FoodBurnTutorialPersistentLoader());
        }
    }
}
