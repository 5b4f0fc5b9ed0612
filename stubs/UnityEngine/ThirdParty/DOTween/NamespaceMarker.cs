// Stand-in for DOTween: the code only imports the namespace DG.Tweening.
namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}
