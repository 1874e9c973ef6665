/*
 * Names a scene node to exclude from dedicated rendering and says whether it is clickable.
 */
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Scene.Renderers
{
    public interface IDedicatedRenderExclusion
    {
        AbstractNode Node { get; }
        bool IsClickable { get; }
    }
}
