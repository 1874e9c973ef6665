/*
 * A wedge that shows a reward icon with an amount text; SetRewardWithIcon fills both and then
 * stops the wedge redraw.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal abstract class WedgeWithRewardIconViewBase : WedgeViewBase
    {
        private readonly ContainerNode _iconPlaceholder;
        private readonly AbstractTextRendererNode _rewardAmount;

        protected WedgeWithRewardIconViewBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _rewardAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_amount");
            _iconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_ph");
        }

        public void SetRewardWithIcon(IContentView rewardIcon, string rewardAmount)
        {
            // The icon is scaled into the placeholder with StretchMode.SameAspectAndFill; the
            // amount string is shown as given, with no formatting here.
            _iconPlaceholder.AddWithScaling(rewardIcon, StretchMode.SameAspectAndFill);
            _rewardAmount.SetText(rewardAmount);
            StopWedgeRedrawing();
        }
    }
}
