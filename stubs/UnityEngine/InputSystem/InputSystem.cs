// Stand-in for the Unity Input System package: the hooks the player loop calls. Devices and actions
// come with the input issue.
namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static void Reset() { }
        internal static void Update() { }
    }
}
