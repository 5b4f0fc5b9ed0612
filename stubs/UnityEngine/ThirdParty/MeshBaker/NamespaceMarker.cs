// Stand-in for Mesh Baker: the code only imports the namespace DigitalOpus.MB.Core.
namespace DigitalOpus.MB.Core
{
    internal static class NamespaceMarker
    {
    }
}
