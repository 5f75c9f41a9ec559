// Stand-in for DOTween: the scripts only import the namespace, so one empty placeholder type lets it resolve.
namespace DG.Tweening
{
    public static class DOTweenPlaceholder { }
}
