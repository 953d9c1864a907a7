// Stand-in for Unity's UnityEngine.SceneManagement (not Unity's code): a scene load destroys what is not DontDestroyOnLoad and asks the host for the scene's roots.
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As in Unity, the load happens at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new SceneLoadOperation(sceneName);
        }

        // Progress goes to 0.9 on the first frame; the scene is swapped in once allowSceneActivation is true.
        private sealed class SceneLoadOperation : AsyncOperation
        {
            private readonly string sceneName;

            public SceneLoadOperation(string sceneName)
            {
                this.sceneName = sceneName;
            }

            internal override void Tick()
            {
                progress = 0.9f;
                if (!allowSceneActivation)
                    return;
                Host.LoadSceneNow(sceneName);
                Complete();
            }
        }
    }
}
