/*
 * Marks one scene position as free or taken for customers; it starts free and changes only through
 * SetEmpty.
 */
using UnityEngine;

namespace LorviRa.Presentation.CustomerPresentation
{
    public class CustomerSlot : MonoBehaviour
    {
        private bool isEmpty = true;

        public bool IsEmpty() => isEmpty;

        public void SetEmpty(bool isEmpty) => this.isEmpty = isEmpty;
    }
}
