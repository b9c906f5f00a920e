// Stand-in for the Unity engine's SceneManager: a load destroys the previous scene's objects (not
// those kept by DontDestroyOnLoad) and runs the builder that the host registered for the index.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads over a few frames; progress reaches 1 when the new scene is built.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var load = new AsyncOperation();
            load.sceneIndex = sceneBuildIndex;
            Host.loads.Add(load);
            return load;
        }

        /// <summary>
        /// As in Unity, the scene loads at the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex).progress = 0.9f;
        }
    }
}
