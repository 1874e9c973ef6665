/*
 * Black-and-white wedge for the inner regular wheel; its behaviour comes from
 * BlackwhiteWedgeViewBase, and the constructor only sets the wheel_type state to 'inner_regular'.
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
    internal interface IRegularBlackwhiteInnerWedgeView : IWedgeWithRewardIconView, IBlackwhiteWedgeView
    {
    }

    internal class RegularBlackwhiteInnerWedgeView : BlackwhiteWedgeViewBase, IRegularBlackwhiteInnerWedgeView
    {
        public RegularBlackwhiteInnerWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Runs after the base constructor has finished; the node reference is not kept.
            rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_type").ToState("inner_regular");
        }
    }
}
