/*
 * Fades a node from opaque alpha 255 down to transparent 0.
 */
using BB.MonosyneExt.Scene;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class FadeOutAction : FadeActionBase
    {
        public FadeOutAction(AbstractNode node, int durationMs) : base(node, durationMs, 255, 0)
        {
        }
    }
}
