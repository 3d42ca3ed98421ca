// Stand-in for the DOTween and EasyTouch plug-ins: the game's scripts only name their namespaces in
// using lines and call none of their members, so empty declarations, compiled with src/, are enough.
namespace DG.Tweening
{
}

namespace HedgehogTeam.EasyTouch
{
}
