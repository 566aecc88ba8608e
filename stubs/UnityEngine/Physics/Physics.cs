// Stand-in for the Unity engine (physics): the hooks the player loop calls. The physics itself
// comes with the physics issue.
namespace UnityEngine
{
    public static class Physics
    {
        internal static void Reset() { }
        internal static void Simulate(float step) { }
    }
}
