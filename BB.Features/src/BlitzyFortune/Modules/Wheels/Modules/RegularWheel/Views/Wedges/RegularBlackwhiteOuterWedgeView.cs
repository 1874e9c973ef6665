/*
 * Black-and-white wedge for the outer regular wheel; its behaviour comes from
 * BlackwhiteWedgeViewBase, and the constructor only sets the wheel_type state to 'outer_regular'.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Wedges
{
    using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;

    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    /// <summary>
    /// Joins the reward-icon and black-and-white wedge contracts and adds no members of its own.
    /// </summary>
    internal interface IRegularBlackwhiteOuterWedgeView : IWedgeWithRewardIconView, IBlackwhiteWedgeView
    {
    }

    internal class RegularBlackwhiteOuterWedgeView : BlackwhiteWedgeViewBase, IRegularBlackwhiteOuterWedgeView
    {
        public RegularBlackwhiteOuterWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Runs after the base constructor has finished; the node reference is not kept.
            rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_type").ToState("outer_regular");
        }
    }
}
