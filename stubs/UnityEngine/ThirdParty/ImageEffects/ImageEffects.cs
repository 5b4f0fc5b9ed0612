// Stand-in for Unity's Standard Assets image effects: the code only imports the namespace.
namespace UnityStandardAssets.ImageEffects
{
    internal static class NamespaceMarker
    {
    }
}
