using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace LorviRa.Foundation.Unity.Server
{
    /// <summary>
    /// UnityServerConnection's hidden helper: each frame it runs the callbacks of the requests that
    /// have finished, so they run on the main thread.
    /// </summary>
    public class UnityServerConnectionRunner : MonoBehaviour
    {
        private readonly List<KeyValuePair<Task, Action>> pending = new List<KeyValuePair<Task, Action>>();

        public void Deliver(Task task, Action onFinished)
        {
            pending.Add(new KeyValuePair<Task, Action>(task, onFinished));
        }

        /// <summary>
        /// Finished entries are taken out before any callback runs, so callbacks may send new
        /// requests; a throwing callback is logged and does not stop the others.
        /// </summary>
        private void Update()
        {
            var finished = pending.FindAll(p => p.Key.IsCompleted);
            if (finished.Count == 0)
                return;
            pending.RemoveAll(p => finished.Contains(p));
            foreach (var entry in finished)
            {
                try
                {
                    entry.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
