// Stand-in for the Unity engine (UnityEngine.SceneManagement), not the engine: the host registers a builder per build index, and a load rebuilds the scene at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene: its build index and name.
    /// </summary>
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    /// <summary>
    /// Loads scenes by build index; a load destroys the old scene's objects at the end of the frame and builds the new one.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>>();
        private static Scene active = new Scene { buildIndex = -1, name = "" };

        static SceneManager()
        {
            Engine.sceneBuilder = Build;
        }

        /// <summary>Stand-in only: the host registers what builds each scene.</summary>
        public static void AddScene(int buildIndex, string name, Action build)
        {
            builders[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        private static void Build(int index)
        {
            if (!builders.TryGetValue(index, out KeyValuePair<string, Action> scene))
            {
                Debug.LogError("Scene with build index " + index + " is not in the build");
                return;
            }
            active = new Scene { buildIndex = index, name = scene.Key };
            Engine.Build(scene.Value);
        }
    }
}
