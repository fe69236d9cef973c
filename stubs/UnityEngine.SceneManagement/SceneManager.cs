// Stand-in for UnityEngine.SceneManagement: scenes are built by builders the host registers, in
// build-index order; a load happens at the end of the frame that asks for it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pending = -1;

        /// <summary>
        /// The name of the scene loaded last.
        /// </summary>
        public static string ActiveScene { get; private set; }

        /// <summary>
        /// Registers a scene builder; the build index is the order of registration.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void LoadScene(string name)
        {
            LoadScene(name, LoadSceneMode.Single);
        }

        public static void LoadScene(string name, LoadSceneMode mode)
        {
            pending = scenes.FindIndex(s => s.name == name);
            if (pending < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) throw new ArgumentException("No scene " + sceneBuildIndex);
            pending = sceneBuildIndex;
        }

        /// <summary>
        /// Loads the scene now, in place of what is loaded (the host's start).
        /// </summary>
        public static void LoadNow(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
            LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            Engine.Unload();
            ActiveScene = scenes[index].name;
            Engine.Build(scenes[index].build);
        }
    }
}
