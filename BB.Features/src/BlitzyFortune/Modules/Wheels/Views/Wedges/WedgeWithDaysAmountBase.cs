/*
 * A wedge that shows a number of days as its reward, writing the amount and then stopping the
 * wedge redraw.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal abstract class WedgeWithDaysAmountBase : WedgeViewBase
    {
        private readonly AbstractTextRendererNode _daysText;
        private readonly AbstractTextRendererNode _rewardAmount;

        protected WedgeWithDaysAmountBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_amount");
            _daysText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_days");
        }

        public void SetDaysAmount(int daysAmount)
        {
            // Only a value of 1 rewrites the label. For 3 the amount reads "3" and the label keeps
            // the text it already had.
            if (daysAmount == 1)
                _daysText.SetText("day");

            _rewardAmount.SetText(daysAmount.ToString());
            StopWedgeRedrawing();
        }
    }
}
