/*
 * V1 top panel presenter that adds coloring to TopPanelPresenterBase: Adjust applies the color
 * data to a regular and a bonus color-correction node, each under its own key.
 */
using BB.Slots.Common.Ui.Top.Presenters.Common;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.V1
{
    public class TopPanelV1Presenter : TopPanelPresenterBase
    {
        private readonly ColorCorrectionNode _regularColorNode;
        private readonly ColorCorrectionNode _bonusColorNode;
        private readonly IColorDataProvider _colorData;

        public TopPanelV1Presenter(
            ControlNode container, 
            ColorCorrectionNode regularColorNode, 
            ColorCorrectionNode bonusColorNode, 
            IColorDataProvider colorData) : base(container)
        {
            _regularColorNode = regularColorNode;
            _bonusColorNode = bonusColorNode;
            _colorData = colorData;
        }

        /// <summary>
        /// Uses the color data and both nodes set in the constructor; each call applies the colors
        /// again.
        /// </summary>
        public override void Adjust()
        {
            UiColoringUtils.AdjustNode(_colorData, _regularColorNode, "top_ui_panel_regular");
            UiColoringUtils.AdjustNode(_colorData, _bonusColorNode, "top_ui_panel_bonus");
        }
    }
}
