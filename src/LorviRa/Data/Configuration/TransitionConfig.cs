/*
 * Serializable data for one transition between two ordering chunks. It names the chunks by id and
 * holds a chance, a complexity and an activation method; Transition converts it into the gameplay
 * OrderingChunkTransition.
 */
using System;
using LorviRa.Game.Gameplay.Ordering;
using UnityEngine;

namespace LorviRa.Data.Configuration
{
    [Serializable]
    public class TransitionConfig
    {
        public string name;

        public int originId;
        public int destinationId;

        public float chance;

        /// <summary>
        /// Unity's Range only limits the inspector field; values assigned from code are not
        /// clamped.
        /// </summary>
        [Range(1, 5)]
        public int complexity;
        
        [Serializable]
        public struct ActivationMethod
        {
            public Type type;
            public float duration;

            public enum Type
            {
                ByTime
            }
        }
        public ActivationMethod activationMethod;
        
        /// <summary>
        /// Only activationMethod.duration is passed on; the activation type, whose only value is
        /// ByTime, is not.
        /// </summary>
        public OrderingChunkTransition Transition()
            => new OrderingChunkTransition(
                originId, destinationId, chance,
                activationMethod.duration, complexity
            );
    }
}
