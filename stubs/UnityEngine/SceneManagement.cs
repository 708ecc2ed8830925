// Stand-in for the Unity engine: UnityEngine.SceneManagement (imported by the game, not used; one scene here).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
