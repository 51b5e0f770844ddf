// Stand-in for DOTween: the scripts import DG.Tweening but call nothing in it.
namespace DG.Tweening
{
}
