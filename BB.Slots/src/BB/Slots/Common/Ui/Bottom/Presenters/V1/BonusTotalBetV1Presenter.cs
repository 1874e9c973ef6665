/*
 * Passes the total bet text node and the betting manager to the shared total bet presenter and
 * adds only coloring: Adjust applies the bonus variants of the color ids to the container and text
 * nodes.
 */
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal class BonusTotalBetV1Presenter : TotalBetPresenterBase
    {
        private readonly ColorCorrectionNode _containerColorNode;
        private readonly ColorCorrectionNode _textColorNode;
        private readonly IColorDataProvider _colorData;

        public BonusTotalBetV1Presenter(ColorCorrectionNode containerColorNode,
            ColorCorrectionNode textColorNode,
            AbstractTextRendererNode totalBetText,
            IColorDataProvider colorData,
            IBettingManager manager) : base(totalBetText, manager)
        {
            _containerColorNode = containerColorNode;
            _textColorNode = textColorNode;
            _colorData = colorData;
        }

        public override void Adjust()
        {
            // Both nodes use the ids with the _bonus suffix, kept apart from the regular total bet
            // ids.
            UiColoringUtils.AdjustNode(_colorData, _containerColorNode, "total_bet_cont_bonus");
            UiColoringUtils.AdjustNode(_colorData, _textColorNode, "tf_total_bet_cont_bonus");
        }
    }
}
