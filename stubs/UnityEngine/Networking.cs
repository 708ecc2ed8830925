// Stand-in for the Unity engine: UnityEngine.Networking (imported by the game, not used).
namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
