// Stand-in for Unity's SceneManager: a scene is what Engine.scenes builds under its name.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>The scene is built in the next frame; an unknown name returns null.</summary>
        public static AsyncOperation LoadSceneAsync(string _sceneName, LoadSceneMode _mode)
        {
            if (!Engine.scenes.ContainsKey(_sceneName))
            {
                Debug.LogError("Scene '" + _sceneName + "' is not in Engine.scenes");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            Engine.loads.Add((_sceneName, operation));
            return operation;
        }

        /// <summary>Destroys the scene's GameObjects, except those given to DontDestroyOnLoad.</summary>
        public static void UnloadScene(string _sceneName)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.scene == _sceneName && !go.keep)
                {
                    Object.Destroy(go);
                }
            }
        }
    }
}
