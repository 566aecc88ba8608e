// Stand-in for the Unity engine (RectTransform): the type the object model makes for UI objects.
// Its anchors and layout come with the UI issue.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }
}
