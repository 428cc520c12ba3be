// Stand-in for the tweening package (DG.Tweening), which is not to be had here: src/ only names the
// namespace, so one empty type lets `using DG.Tweening` compile.
namespace DG.Tweening
{
	public class DOTween
	{
	}
}
