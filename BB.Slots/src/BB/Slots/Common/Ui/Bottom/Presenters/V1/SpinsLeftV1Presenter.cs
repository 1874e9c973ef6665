/*
 * Spins-left counter for the bottom panel: the shared base presenter gets the text node and slot
 * state provider, and this V1 version adds Adjust, which colors the container and text nodes with
 * the spins_left_cont and tf_spins_left_cont ids.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    public class SpinsLeftV1Presenter : SpinsLeftPresenterBase
    {
        private readonly ColorCorrectionNode _containerColorNode;
        private readonly ColorCorrectionNode _textColorNode;
        private readonly IColorDataProvider _colorData;

        public SpinsLeftV1Presenter(ColorCorrectionNode containerColorNode,
            ColorCorrectionNode textColorNode,
            IColorDataProvider colorData,
            BitmapTextNode text,
            ISlotStateProvider slotStateProvider) : base(text, slotStateProvider)
        {
            _containerColorNode = containerColorNode;
            _textColorNode = textColorNode;
            _colorData = colorData;
        }

        public override void Adjust()
        {
            UiColoringUtils.AdjustNode(_colorData, _containerColorNode, "spins_left_cont");
            UiColoringUtils.AdjustNode(_colorData, _textColorNode, "tf_spins_left_cont");
        }
    }
}
