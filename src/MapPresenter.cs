/*
 * Builds the level-selection pins on a rotating map. Setup creates one SelectLevelItem for each
 * unlocked level plus a look-ahead count, places and angles each item on its pin point, and
 * activates that pin's buildings. The map's rotation limit is set from the last created pin before
 * any item exists. Clicking a pin initializes its level and passes the item to the caller's
 * callback. The rotate helpers find created items by child order or by level index and hand their
 * RectTransforms to MapRotation.
 */
using DG.Tweening;
using LorviRa.Presentation.Map;
using TelreTro;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapPresenter : Base
{
        // Map rotation
        public MapRotation mapRotation;

        // Pins
        public SelectLevelItem levelItemPrefab;
        public RectTransform levelItemsContent;
        /// <summary>
        /// Number of locked levels shown after the unlocked ones.
        /// </summary>
        public int levelsInAdvance;

        /// <summary>
        /// Indexed by level order: entry i holds the anchor and buildings for the i-th level, so it
        /// needs at least as many entries as items created.
        /// </summary>
        public List<MapPuzzleAndPoint> pinPoints;
        Action<SelectLevelItem> callbackFunc;

        [Serializable]
        public struct MapPuzzleAndPoint
        {
                public RectTransform point;
                public MapBuildingNode[] relatedBuildings;
        }

        public MapPresenter Setup(RegionData region, Action<SelectLevelItem> callback)
        {
                callbackFunc = callback;

                List<LevelData> allLevels = KitchenManager.GetAllLevelsData();

                int unlockedLevelsNumber = NumberOfUnlockedLevels(allLevels);
                // Caps unlocked plus look-ahead at the level count; e.g. 5 unlocked,
                // levelsInAdvance 2 and 10 levels gives 7, but with only 6 levels it gives 6.
                int itemsToCreateNumber = unlockedLevelsNumber + levelsInAdvance < allLevels.Count ? unlockedLevelsNumber + levelsInAdvance : allLevels.Count;

                // Needs at least one item to be created, since index itemsToCreateNumber - 1 must
                // be valid.
                mapRotation.Setup(pinPoints[itemsToCreateNumber - 1].point);
                for (int i = 0; i < itemsToCreateNumber; i++)
                {
                        SelectLevelItem item = levelItemPrefab.Clone<SelectLevelItem>(levelItemsContent)
                                .Setup(allLevels[i], (SelectLevelItem res) => { OnClickLevel(res); });
                        item.rectTransform.localPosition = pinPoints[i].point.anchoredPosition;

                        // Counter-clockwise angle from straight up to the pin, e.g. a pin at (-1,
                        // 0) gives 90; adding the presenter's own z turns the item so its up
                        // points in the pin's direction from the map centre.
                        float angle = Vector2.SignedAngle(Vector2.up, pinPoints[i].point.localPosition);
                        item.rectTransform.eulerAngles = new Vector3(0, 0, angle + rectTransform.eulerAngles.z);

                        foreach (MapBuildingNode building in pinPoints[i].relatedBuildings)
                                building.Activate();
                }

                return this;
        }

        void OnDestroy()
        {
                pinPoints.Clear();
        }

        void OnClickLevel(SelectLevelItem levelItem)
        {
                KitchenManager.InitializeLevel(levelItem.data);
                callbackFunc(levelItem);
        }

        int NumberOfUnlockedLevels(List<LevelData> levels)
        {
                int unlockedLevelsNumber = 0;
                for (int i = 0; i < levels.Count; i++)
                        if (levels[i].isUnlocked)
                                unlockedLevelsNumber++;

                return unlockedLevelsNumber;
        }

        public void RotateToLastUnlockedStage(Action onFinished)
        {
                // Relies on children being in creation order, so the last child is the highest
                // created level; onFinished runs right after the tween starts, not when it ends.
                RectTransform lastChildRect = levelItemsContent.GetChild(levelItemsContent.childCount - 1).AsRectTransform();
                mapRotation.RotateMapToItem(lastChildRect);
                onFinished();
        }

        public void RotateToLastUnlockedStage()
        {
                RectTransform lastChildRect = levelItemsContent.GetChild(levelItemsContent.childCount - 1).AsRectTransform();
                mapRotation.RotateMapToItem(lastChildRect, false);
        }

        public void RotateToStageIndexItem(int index)
        {
                RectTransform state = GetLevelItem(index).rectTransform;
                mapRotation.RotateMapToItem(state, false);
        }

        public SelectLevelItem GetLevelItem(int index)
        {
                SelectLevelItem target = null;

                // Scans every child and keeps the last match, returning null when no item has that
                // level index.
                for (int i = 0; i < levelItemsContent.childCount; i++)
                {
                        SelectLevelItem current = levelItemsContent.GetChild(i).GetComponent<SelectLevelItem>();
                        if (current.data.levelRef.levelIndex == index)
                                target = current;
                }
                return target;
        }
}
