// Stand-in for the Everlost asset: the code only imports the namespace Everlost.
namespace Everlost
{
    internal static class NamespaceMarker
    {
    }
}
