/*
 * Keeps a list of persistent data loaders and passes Save and Load on to each one in registration
 * order. The manager holds no data of its own, so whatever it saves or loads depends entirely on
 * the loaders registered.
 */
using System.Collections.Generic;

namespace LorviRa.Foundation.Base.PersistentData
{
    public class BasicPersistentDataManager : PersistentDataManager
    {
        #region Synopsis: Instance Variables

        private readonly List<PersistentDataLoader> loaders = new List<PersistentDataLoader>();

        #endregion Instance Variables

        #region Synopsis: Public Methods

        public void Save()
        {
            foreach (var loader in loaders)
            {
                loader.Save();
            }
        }

        public void Load()
        {
            foreach (var loader in loaders)
            {
                loader.Load();
            }
        }

        /// <summary>
        /// No duplicate check: a loader registered twice is saved and loaded twice, and UnRegister
        /// then removes only its first entry.
        /// </summary>
        public void Register(PersistentDataLoader loader)
        {
            loaders.Add(loader);
        }

        public void UnRegister(PersistentDataLoader loader)
        {
            loaders.Remove(loader);
        }

        public bool Has(PersistentDataLoader loader)
        {
            return loaders.Contains(loader);
        }


        #endregion Public Methods

    }
}
