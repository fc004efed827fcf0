// Stand-in for the DOTween library, which NuGet does not serve: menuController imports the
// namespace and calls nothing of it, so one empty class is all it needs.
namespace DG.Tweening
{
    public static class DOTween { }
}
