// Stand-in for the Unity engine: scene loading by name or build index; the host builds each scene in sceneLoaded.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>Raised after the old scene's objects are gone; objects made in the handler get their messages when it returns.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Array.IndexOf(Engine.BuildScenes, sceneName) < 0)
                Console.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            else
                Engine.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex) => LoadScene(Engine.BuildScenes[sceneBuildIndex]);

        internal static void Loaded(Scene scene)
        {
            active = scene;
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            active = default;
            sceneLoaded = null;
        }
    }
}
