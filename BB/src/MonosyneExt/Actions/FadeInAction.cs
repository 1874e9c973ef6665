/*
 * Fades a node from transparent alpha 0 to opaque 255.
 */
using BB.MonosyneExt.Scene;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class FadeInAction : FadeActionBase
    {
        public FadeInAction(AbstractNode node, int durationMs) : base(node, durationMs, 0, 255)
        {
        }
    }
}
