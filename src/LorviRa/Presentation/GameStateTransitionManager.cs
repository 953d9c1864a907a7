/*
 * Moves the game between map, kitchen, PvP kitchen and shop states, mostly by opening a
 * LoadingState with a minimum wait and naming the state to set up once it is done. GoToMap first
 * asks TutorialLevel whether a tutorial level is pending. If one is, it prepares that level and
 * sends the player into the kitchen instead of the map. PrepareLevel loads the level and serve
 * match list through KitchenManager, bumps the analytics counters and snapshots the coin and xp
 * totals before play.
 */
using System;
using System.Collections.Generic;
using TelreTro;
using LorviRa.Foundation.Base;

namespace LorviRa.Presentation
{
    public class GameStateTransitionManager : Service
    {
        public void GoToMap(bool withDelay = true)
        {
            int tutorialLevel = TutorialLevel();
            if (tutorialLevel != -1)
            {
                // The level is prepared before the kitchen state is opened, in either the delayed
                // or the immediate form.
                PrepareLevel(tutorialLevel);
                if (withDelay)
                {
                    GoToKitchen();
                }
                else
                {
                    GoToKitchenSync();
                }
            }
            else if (withDelay)
            {
                Base.gameManager.OpenState<LoadingState>().SetMinWaitDuration(2f).Setup<State_Map>();
            }
            else
            {
                Base.gameManager.OpenState<State_Map>();
            }
        }
        
        /// <summary>
        /// This overload stores the region on KitchenManager, skips the tutorial check and always
        /// goes through the loading screen.
        /// </summary>
        public void GoToMap(RegionConfig region)
        {
            KitchenManager.region = region;
            Base.gameManager.OpenState<LoadingState>().SetMinWaitDuration(2f).Setup<State_Map>();
        }

        public void GoToKitchen()
        {
            // Setup runs from the opened callback, once the loading state has brought State_InGame
            // up.
            Base.gameManager.OpenState<LoadingState>().SetMinWaitDuration(2f).SetOnOppenedCallback<State_InGame>(delegate(State_InGame s)
            {
                s.Setup();
            }).Setup<State_InGame>();
        }
        
        public void GoToKitchenPvp()
        {
            Base.gameManager.OpenState<LoadingState>().SetMinWaitDuration(2f).SetOnOppenedCallback<State_InGamePvp>(delegate(State_InGamePvp s)
            {
                s.SetupPvp();
            }).Setup<State_InGamePvp>();
        }

        public void GoToKitchenSync()
        {
            Base.gameManager.OpenState<State_InGame>().Setup();
        }

        /// <summary>
        /// Passes an empty callback so the overload below always receives a delegate.
        /// </summary>
        public void GoToShop()
        {
            GoToShop(delegate
            {
            });
        }

        public void GoToShop(Action<State_Shop> onLoaded)
        {
            // The shop uses a 1 second minimum wait, where the other transitions use 2 seconds.
            Base.gameManager.OpenState<LoadingState>().SetMinWaitDuration(1f).SetOnOppenedCallback(onLoaded)
                .Setup<State_Shop>();
        }

        private int TutorialLevel()
        {
            if (Base.gameManager.tutorialSkipped)
            {
                return -1;
            }

            // Sequence numbers 1, 2 and 3 map to the same level index, e.g. 2 gives level 2; any
            // other value, such as 0 or 4, means no tutorial level.
            switch (Base.gameManager.TutorialSequenceNumber)
            {
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 3;
                default:
                    return -1;
            }
        }

        private void PrepareLevel(int levelIndex)
        {
            List<LevelData> allLevelsData = KitchenManager.GetAllLevelsData();
            // The level is matched by levelRef.levelIndex, not by its position in the list.
            KitchenManager.InitializeLevel(allLevelsData.Find((LevelData x) => x.levelRef.levelIndex == levelIndex));
            KitchenManager.RemoveServeFromMatchList(Base.gameManager.serveConvertor);
            KitchenManager.InitializeServeMatchList(Base.gameManager.serveConvertor);
            Base.gameManager.analyticData.matchId++;
            Base.gameManager.analyticData.levelsPlayed++;
            // Snapshots the coin and xp totals as they stand before the level is played.
            Base.gameManager.userSystem.previousCoin = Base.gameManager.player.totalCoins;
            Base.gameManager.userSystem.previousXp = Base.gameManager.player.totalXp;
        }
    }
}
