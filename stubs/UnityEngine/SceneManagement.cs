// Stand-in for the game engine's scene management; not the real engine. There is one scene at a
// time (see EngineHost.NewScene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int handle;

        internal Scene(int _iHandle)
        {
            handle = _iHandle;
        }
    }

    public static class SceneManager
    {
        public static void MoveGameObjectToScene(GameObject _go, Scene _scene)
        {
            _go.scene = _scene;
        }
    }
}
