/*
 * Extension method that swaps a SkeletonGraphic's data asset at runtime and reinitializes its mesh
 * and material.
 */
using UnityEngine.UI;

namespace LorviRa.Presentation
{
    public static class SpineUtilities
    {
        public static void SetSkeletonAsset(this Spine.Unity.SkeletonGraphic skeleton, Spine.Unity.SkeletonDataAsset asset)
        {
            skeleton.Clear();
            skeleton.skeletonDataAsset = asset;
            skeleton.Initialize(true);
            skeleton.UpdateMesh();
            // Takes the first material of the first atlas asset, so the asset needs at least one
            // of each.
            skeleton.material = asset.atlasAssets[0].materials[0];
            skeleton.Update(0);
        }
    }
}
