/*
 * Mirrors its object by negating the y component of the transform's local scale, so calling it
 * twice restores the original scale.
 */
using LorviRa.Presentation;
using UnityEngine;

namespace LorviRa.Presentation
{
    public class Flipper : MonoBehaviour
    {
        public void FlipHorizontally()
        {
            Vector3 localScale = base.transform.localScale;
            localScale.y *= -1f;
            base.transform.localScale = localScale;
        }
    }
}
