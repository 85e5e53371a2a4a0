// Stand-in for the Unity engine: scenes and the player loop that runs them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// What builds each scene's objects, by scene name; the player registers them.
        /// </summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string loadedScene;
        static string pending;

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        /// <summary>
        /// Runs frames until nothing is pending: no start, no coroutine, no scene load.
        /// </summary>
        public static void RunFrames()
        {
            for (int frame = 0; frame < 1000; frame++)
            {
                bool busy = MonoBehaviour.RunFrame();
                if (pending != null)
                {
                    GameObject.sceneObjects.Clear();
                    MonoBehaviour.StopAllCoroutinesOfScene();
                    loadedScene = pending;
                    pending = null;
                    Debug.Log("Scene loaded: " + loadedScene);
                    scenes[loadedScene]();
                    busy = true;
                }
                if (!busy)
                {
                    return;
                }
            }
        }
    }
}
