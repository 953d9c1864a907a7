/*
 * Shows one region flag in the map navigation bar and decides what a tap on it does. Setup caches
 * the region and three state flags. TryOpen later reads them to either travel to the region or log
 * a localized refusal, and it sends an analytics event in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.Map
{
    public class NavigationChoice : MonoBehaviour
    {

        public Image flagImage;
        public GameObject lockImage;
        public Text regionNameText;
        public Text comingsoonText;

        RegionConfig region;
        bool isUnlocked;
        bool isAvailable;
        bool isCurrentRegion;

        public void Setup(MapNavigationBarController.RegionNavigationFlagData regionNavigationData, bool isUnlocked, bool isAvailable, bool isCurrentRegion)
        {
            region = regionNavigationData.regionConfig;
            this.isUnlocked = isUnlocked;
            this.isAvailable = isAvailable;
            this.isCurrentRegion = isCurrentRegion;

            // The sprite depends only on availability. An unavailable region shows the coming-soon
            // image even if it is unlocked.
            if (isAvailable) // coming soon shouldn't be checked for being unlocked
                flagImage.sprite = regionNavigationData.regionNavigationImage;
            else
                flagImage.sprite = regionNavigationData.regionNavigationImageComingSoon;

            comingsoonText.gameObject.SetActive(!isAvailable);

            // The lock icon appears only for available regions that are locked, so a coming-soon
            // region never shows both markers.
            lockImage.SetActive(!isUnlocked && isAvailable);

            regionNameText.SetText(region.DisplayName);
        }

        public void TryOpen()
        {
            if (isUnlocked && isAvailable && !isCurrentRegion)
            {
                GoToRegion();
                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.MapNavigate, "Select", region.displayName_en, "Normal");
            }
            else
            {
                // Refusal reasons are checked in priority order: current region first, then coming
                // soon, then locked. For example, an unavailable and locked region reports
                // "ComingSoon", never "Lock".
                string state = string.Empty;

                if (isCurrentRegion)
                {

                    SceneServices.inGameMessageLogger.Log(LocalizationService.Get(112100));
                    state = "CurrentRegion";
                }
                else if (!isAvailable)
                {

                    SceneServices.inGameMessageLogger.Log(LocalizationService.Get(112101));
                    state = "ComingSoon";
                }
                else
                {

                    state = "Lock";
                    SceneServices.inGameMessageLogger.Log(LocalizationService.Get(112102));
                }

                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.MapNavigate, "Select", region.displayName_en,  state);

            }
        }

        void GoToRegion()
        {
            SceneServices.gameStateTransitionManager.GoToMap(region);
        }
    }
}
