// Stand-in for the tween library whose namespace the game imports; nothing of it is called.
namespace Holoville.HOTween
{
	internal class Unused { }
}
