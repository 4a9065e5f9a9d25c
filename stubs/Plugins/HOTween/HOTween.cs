// Stand-in for HOTween (Holoville's tween engine for Unity, not served): the namespace that the game's files import; members come as files call them.
namespace Holoville.HOTween
{
	public partial class HOTween
	{
	}
}
