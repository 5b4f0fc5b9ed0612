// Stand-in for the EasyObjectPool asset: the code only imports the namespace Com.MarchingBytes.
namespace Com.MarchingBytes
{
    internal static class NamespaceMarker
    {
    }
}
