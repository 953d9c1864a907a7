/*
 * Shows one page of a tutorial suite by finding the scene objects that focusable describes and
 * highlighting them, so that clicking a highlighted object moves the suite to its next page. The
 * highlighted objects are kept in a list so that Hide can remove the added highlighter and scaler
 * components before it deactivates the page. Setup stores the suite that the click callback uses,
 * so it must run before Show.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorviRa.UserTutorial
{
    public class TutorialPage : MonoBehaviour
    {
        public Tutorial.FocusableObject focusable;

        Popup_TutorialSuite suite;
        private List<GameObject> highlightedObjects = new List<GameObject>();

        public void Setup(Popup_TutorialSuite suite)
        {
            this.suite = suite;
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);

            var guiltyItem = new List<GameObject>();
            if (focusable.activate)
                guiltyItem = new GameEntityFinder().FindFocusableObject(focusable);

            // Reached when activate is false or nothing was found; the page still shows, with
            // nothing highlighted.
            if (guiltyItem.Count == 0)
            {
                Debug.LogErrorFormat("Can't find item of type {0} ", focusable.type);
            }

            guiltyItem.ForEach(o => HighlightObject(o));
        }

        private void HighlightObject(GameObject itemGO)
        {
            itemGO.AddComponent<ElementHighlighter>().Setup(g => suite.GoToNextPage(), overrideButton: true, shouldCallOverriddenButton: true, sortingOrder: 100);
            highlightedObjects.Add(itemGO);
            
            if(focusable.isScaleActive)
                itemGO.AddComponent<ItemScaler>().HighlightUsingDOTween();
        }

        public void Hide()
        {
            if (highlightedObjects.Count > 0)
            {
                foreach (var obj in highlightedObjects)
                {
                    // Every listed object received an ElementHighlighter in HighlightObject, but
                    // an ItemScaler exists only when isScaleActive was set.
                    obj.GetComponent<ElementHighlighter>().Destroy();
                    var animationHighlight = obj.GetComponent<ItemScaler>();
                    
                    if (animationHighlight != null)
                    {
                        animationHighlight.StopHighlight();
                        Destroy(animationHighlight);
                    }
                }
                
                highlightedObjects.Clear();
            }

            gameObject.SetActive(false);
        }
    }
}
