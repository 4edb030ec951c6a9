// A stand-in for the Unity engine: scenes are built by the host (Engine.Begin) under their index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };

        /// <summary>At the end of the frame, all but what DontDestroyOnLoad kept goes and the scene is built.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
    }
}
