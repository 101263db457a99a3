// A plain stand-in for the engine's other namespaces that src/ uses, not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        // host: the scenes in build order, each with the code that makes it.
        public static List<(string name, Action build)> scenes = new();
        internal static int active, loading = -1;

        public static Scene GetActiveScene() => new() { buildIndex = active, name = scenes[active].name };
        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(scene => scene.name == sceneName));
        public static void LoadScene(int sceneBuildIndex) => loading = sceneBuildIndex;

        internal static void Load()
        {
            active = loading;
            loading = -1;
            scenes[active].build();
            Engine.output("scene " + scenes[active].name);
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : UnityEngine.Behaviour { }
}
