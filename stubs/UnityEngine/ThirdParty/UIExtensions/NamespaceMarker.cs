// Stand-in for the Unity UI Extensions asset: the code only imports the namespace UnityEngine.UI.Extensions.
namespace UnityEngine.UI.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
