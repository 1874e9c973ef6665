/*
 * Wedge view that reuses the shared Blackwhite wedge base. On construction it switches the node
 * with id "wheel_type" to its "golden" state, so the shared layout shows its golden variant.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views.Wedges
{
    internal class GoldenBlackwhiteWedgeView : BlackwhiteWedgeViewBase, IGoldenBlackwhiteWedgeView
    {
        public GoldenBlackwhiteWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var wheelType = rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_type");
            wheelType.ToState("golden");
        }
    }
}
