// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (the engine is not available here):
// asks the host (EngineLoop) to build the named scene at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestLoadScene(sceneName);
        }

        // Done once the scene is built (EngineLoop reports "scene").
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Action<string, string> loaded = null;
            loaded = (kind, text) =>
            {
                if (kind == "scene")
                {
                    EngineLoop.Reported -= loaded;
                    op.SetDone();
                }
            };
            EngineLoop.Reported += loaded;
            EngineLoop.RequestLoadScene(sceneName);
            return op;
        }
    }
}
