/*
 * Fills the map's region navigation bar and toggles it open or closed. Setup creates one choice
 * per configured region that has matching flag data, passing whether that region is unlocked, has
 * levels, and is the current region. Open and Close act only when isOpen actually changes, so
 * their analytics and events fire once per transition, and the background button is visible only
 * while the bar is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace LorviRa.Presentation.Map
{
    public class MapNavigationBarController : MonoBehaviour
    {
        public NavigationChoice navigationChoicePrefab;
        public List<RegionNavigationFlagData> regionNavigationFlagData;
        public Transform choicesContainer;
        public GameObject backgroundButton;

        public UnityEvent onOpened;
        public UnityEvent onClosed;
        
        public bool isOpen;

        public void Setup(ICollection<RegionConfig> regionConfigs, ICollection<RegionData> regionsData, RegionConfig currentRegion)
        {            
            foreach (var region in regionConfigs)
            {
                // A region with no matching RegionData stays locked. If several entries match, the
                // last one decides.
                var isUnlocked = false;
                
                foreach (var regionData in regionsData)
                {
                    if (regionData.regionRef == region)
                    {
                        isUnlocked = regionData.isUnlocked;
                    }
                }

                var regionNavigationFlagData = this.regionNavigationFlagData.Find(x => x.regionConfig == region);
                
                // Regions without flag data in the inspector list get no choice at all.
                if (regionNavigationFlagData != null)
                {
                    Instantiate(this.navigationChoicePrefab, choicesContainer, false).Setup(
                        regionNavigationFlagData,
                        isUnlocked,
                        region.levels.Count > 0,
                        currentRegion == region
                    );
                }
            }
        }

        public void Toggle()
        {
            if (isOpen)
            {
                this.Close();
            }
            else
            {
                this.Open();
            }
        }

        public void Close()
        {
            if (isOpen)
            {
                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.MapNavigate, "Close", null, null);
                isOpen = false;
                this.onClosed.Invoke();
                this.backgroundButton.SetActive(false);
            }
        }
        
        private void Open()
        {
            if (!isOpen)
            {
                AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.MapNavigate, "Open", null, null);
                isOpen = true;
                this.onOpened.Invoke();
                this.backgroundButton.SetActive(true);
            }
        }
        
        /// <summary>
        /// Inspector mapping from a region to its navigation sprites, including the coming-soon
        /// variant.
        /// </summary>
        [System.Serializable]
        public class RegionNavigationFlagData
        {
            public RegionConfig regionConfig;
            public Sprite regionNavigationImage;
            public Sprite regionNavigationImageComingSoon;
        }
    }
}
