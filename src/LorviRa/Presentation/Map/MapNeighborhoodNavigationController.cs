/*
 * Shows or hides the arrows to the next and previous regions as the map rotates. Setup stores the
 * MapRotation and both neighbours, raises onDisabled for each and marks both as hidden. Each
 * frame, Update compares NormalizedRotation against each arrow's threshold, and
 * HandleRegionNavigation raises onShown or onHidden only when visibility changes. Update does
 * nothing until Setup has supplied a rotation. Tapping an arrow asks GameStateTransitionManager to
 * open the map for that neighbour.
 */
using TelreTro;
using UnityEngine;
using UnityEngine.Events;

namespace LorviRa.Presentation.Map
{
    public class MapNeighborhoodNavigationController : MonoBehaviour
    {
        public RegionNavigationInfo nextRegionNavigationInfo;
        public RegionNavigationInfo previousRegionNavigationInfo;

        private MapRotation mapRotation;

        public void Setup(RegionData nextRegion, RegionData previousRegion, MapRotation mapRotation)
        {
            this.mapRotation = mapRotation;

            this.nextRegionNavigationInfo.regionData = nextRegion;
            this.previousRegionNavigationInfo.regionData = previousRegion;

            this.nextRegionNavigationInfo.onDisabled.Invoke();
            this.previousRegionNavigationInfo.onDisabled.Invoke();

            this.nextRegionNavigationInfo.isShown = false;
            this.previousRegionNavigationInfo.isShown = false;
        }

        public void GoToNextRegion()
        {
            this.GoTo(this.nextRegionNavigationInfo.regionData);
        }

        public void GoToPreviousRegion()
        {
            this.GoTo(this.previousRegionNavigationInfo.regionData);
        }

        private void GoTo(RegionData region)
        {
            ServiceLocator.Find<GameStateTransitionManager>().GoToMap(region.regionRef);
        }

        private void Update()
        {
            if (this.mapRotation == null)
            {
                return;
            }

            // The next arrow belongs above its threshold and the previous arrow below its own. For
            // example, with a 0.8 threshold, rotation 0.85 shows the next arrow and 0.7 hides it
            // again.
            this.HandleRegionNavigation(
                ref this.nextRegionNavigationInfo,
                this.mapRotation.NormalizedRotation() > this.nextRegionNavigationInfo.visibilityThreshold
            );

            this.HandleRegionNavigation(
                ref this.previousRegionNavigationInfo,
                this.mapRotation.NormalizedRotation() < this.previousRegionNavigationInfo.visibilityThreshold
            );
        }

        /// <summary>
        /// The struct is passed by ref so the isShown change is written back into the field, not
        /// into a copy. A missing, locked or unavailable region returns early, so its arrow
        /// receives no events and keeps the state Setup gave it.
        /// </summary>
        private void HandleRegionNavigation(ref RegionNavigationInfo navigationInfo, bool isInVisibilityThreshold)
        {
            if (navigationInfo.regionData == null ||
                !navigationInfo.regionData.isUnlocked ||
                !navigationInfo.regionData.regionRef.IsAvailable())
            {
                return;
            }

            if (!navigationInfo.isShown && isInVisibilityThreshold)
            {
                navigationInfo.isShown = true;
                navigationInfo.onShown.Invoke();
            }

            if (navigationInfo.isShown && !isInVisibilityThreshold)
            {
                navigationInfo.isShown = false;
                navigationInfo.onHidden.Invoke();
            }
        }

        /// <summary>
        /// Per-arrow settings: the threshold and events are set in the inspector, while isShown and
        /// regionData are filled at runtime.
        /// </summary>
        [System.Serializable]
        public struct RegionNavigationInfo
        {
            public LocalText nameText;
            public float visibilityThreshold;
            public UnityEvent onDisabled;
            public UnityEvent onShown;
            public UnityEvent onHidden;

            [HideInInspector]
            public bool isShown;

            [HideInInspector]
            public RegionData regionData;
        }
    }
}
