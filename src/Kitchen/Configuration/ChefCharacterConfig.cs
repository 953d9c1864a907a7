/*
 * Editor-created assets describe a chef's four body-part sprites and turn them into a
 * ChefCharacter.BodyAssembely value. The plain config copies its own sprites. The overrider
 * variant asks another config for its assembly and then layers its own non-null sprites on top.
 * Because that other config can itself be an overrider, a chain of overriders resolves from the
 * innermost base outward.
 */
using UnityEngine;
using TelreTro;

namespace Kitchen.Configuration
{
    using Presentation;

    [CreateAssetMenu(menuName = "Game/Chef/ChefCharacterAssembly")]
    public class ChefCharacterAssembelyConfig : ScriptableObject
    {
        [SpritePreview(50)]
        public Sprite head;
        [SpritePreview(50)]
        public Sprite torso;
        [SpritePreview(50)]
        public Sprite rightHand;
        [SpritePreview(50)]
        public Sprite leftHand;

        public virtual ChefCharacter.BodyAssembely Assembly()
        {
            return new ChefCharacter.BodyAssembely()
            {
                rightHand = rightHand,
                leftHand = leftHand,
                head = head,
                torso = torso
            };
        }
    }


    [CreateAssetMenu(menuName = "Game/Chef/ChefCharacterAssemblyOverrider")]
    public class ChefCharacterAssemblyOverriderConfig : ChefCharacterAssembelyConfig
    {
        public ChefCharacterAssembelyConfig baseConfig;

        /// <summary>
        /// Starts from the assembly built by the base config, then replaces only the parts this
        /// asset sets.
        /// </summary>
        public override ChefCharacter.BodyAssembely Assembly()
        {
            // With no baseConfig, base.Assembly() builds from this asset's own fields, so the
            // TrySet calls below just reassign the same sprites.
            var newAssembly = baseConfig != null ? baseConfig.Assembly() : base.Assembly();
            TrySet(ref newAssembly.head, head);
            TrySet(ref newAssembly.torso, torso);
            TrySet(ref newAssembly.rightHand, rightHand);
            TrySet(ref newAssembly.leftHand, leftHand);
            return newAssembly;
        }

        /// <summary>
        /// A null sprite means "not overridden". For example, an overrider that sets only head
        /// keeps the base torso and both hands.
        /// </summary>
        void TrySet(ref Sprite baseSprite, Sprite newSprite)
        {
            if (newSprite != null) baseSprite = newSprite;
        }
    }
}
