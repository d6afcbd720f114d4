// Stand-in for Unity's Canvas (UnityEngine, the UI module): the root of UI objects; only its enabled state
// is kept, nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}
