/*
 * Outer wedge of the regular wheel; it adds nothing to WedgeWithRewardIconViewBase and serves as
 * the concrete type behind IRegularOuterWedgeView and as the base of RegularInnerWedgeView.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Wedges
{
    using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

    using Monosyne.Content;
    using Monosyne.Scene.V3;

    internal interface IRegularOuterWedgeView : IWedgeWithRewardIconView
    {
    }

    internal class RegularOuterWedgeView : WedgeWithRewardIconViewBase, IRegularOuterWedgeView
    {
        /// <summary>
        /// The body is empty; all setup happens in the base constructor.
        /// </summary>
        public RegularOuterWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
    }
}
