// Stand-in for Unity: the scripts import UnityEngine.Rendering but call nothing in it.
namespace UnityEngine.Rendering
{
}
