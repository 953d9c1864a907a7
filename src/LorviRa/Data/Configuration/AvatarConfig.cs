/*
 * Asset for one avatar: the id AvatarDatabase keys it by, its Spine skeleton data and a portrait
 * sprite.
 */
using Spine.Unity;
using UnityEngine;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/PvP/Avatar")]
    public class AvatarConfig : ScriptableObject
    {
        public int id;
        public SkeletonDataAsset skeletonData;
        public Sprite portrait;
    }
}
