// Stand-in for the DOTween tweening library: TipPanel imports its namespace and calls nothing from it.
namespace DG.Tweening
{
    public class DOTween
    {
    }
}
