/*
 * A pre-fight item slot. It shows either a chosen sprite or the default one with a plus icon, and
 * it can be locked into a grey, non-interactive state. It also remembers the item chosen for it
 * and forwards clicks to the callback set by its owner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
    public class PvpSpecialItemIcon : MonoBehaviour
    {
        public Image image;

        [Space(10)]
        public GameObject lockIcon;
        public Sprite defaultSprite;
        public GameObject plusIcon;

        private ScriptableObject selectedItem;
        private System.Action<PvpSpecialItemIcon> callbackFunc;

        public PvpSpecialItemIcon SetCallback(System.Action<PvpSpecialItemIcon> callback)
        {
            callbackFunc = callback;
            return this;
        }

        public PvpSpecialItemIcon SetImage(Sprite sprite)
        {
            image.sprite = sprite;
            // The plus icon marks an empty slot, so it is shown only while the default sprite is
            // set.
            plusIcon.SetActive(sprite == defaultSprite);
            return this;
        }

        public PvpSpecialItemIcon SetLocked(bool isLocked)
        {
            // Passing false leaves the slot unchanged rather than unlocking it.
            if (isLocked)
            {
                plusIcon.SetActive(false);
                lockIcon.SetActive(true);
                image.material = Base.gameManager.grayScaleMaterial;
                GetComponent<Button>().interactable = false;
            }
            return this;
        }

        public ScriptableObject GetSelectedItem()
        {
            return selectedItem;
        }

        public void SetSelectedItem(ScriptableObject item)
        {
            selectedItem = item;
        }

        public PvpSpecialItemIcon SetDefaultImage()
        {
            SetImage(defaultSprite);
            return this;
        }

        public void OnClick()
        {
            // SetCallback must have run first, since a null callbackFunc throws here.
            callbackFunc(this);
        }
    }
}
