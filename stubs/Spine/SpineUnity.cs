// Stand-in for spine-unity's Spine.Unity data assets, attributes and SkeletonExtensions (not Spine's code): data holders only.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAsset[] atlasAssets = new AtlasAsset[0];
    }

    public class AtlasAsset : ScriptableObject
    {
        public Material[] materials = new Material[0];
    }

    public abstract class SpineAttributeBase : PropertyAttribute
    {
        public string dataField = "";
    }

    /// <summary>Marks a string field that names an animation of the skeleton in dataField.</summary>
    public class SpineAnimation : SpineAttributeBase
    {
    }

    /// <summary>Marks a string field that names a bone of the skeleton in dataField.</summary>
    public class SpineBone : SpineAttributeBase
    {
    }

    public static class SkeletonExtensions
    {
        public static void SetPosition(this Bone bone, Vector2 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }
    }
}
