// Stand-in for the Unity engine: scenes, UI text and events.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        public static List<System.Action> scenes = new(); // the build's scene set-ups, by index
        internal static int loading = -1, active;

        // the scene loads at the end of the frame
        public static void LoadScene(int sceneBuildIndex) => loading = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}
