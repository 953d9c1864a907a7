/*
 * Holds an ordered list of transformers and runs them all as one step. Each transformer runs in
 * its own try block, so one that throws is logged with its type and the rest still run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace LorviRa.Foundation.Base.PersistentDataTransformation
{
    public class BasicPersistentDataTransformerGroup : PersistentDataTransformerGroup
    {
        private readonly List<PersistentDataTransformer> transformers = new List<PersistentDataTransformer>();

        public void AddTransformer(PersistentDataTransformer transformer)
        {
            transformers.Add(transformer);
        }

        public void Transform()
        {
            foreach (var transformer in transformers)
            {
                Transform(transformer);
            }
        }

        /// <summary>
        /// Exceptions stop here, so the owning manager's catch never sees the failure of a single
        /// transformer.
        /// </summary>
        private void Transform(PersistentDataTransformer transformer)
        {
            try
            {
                transformer.Transform();
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("There was an error in applying {0}:\n {1}", transformer.GetType(), e);
            }
        }
    }
}
