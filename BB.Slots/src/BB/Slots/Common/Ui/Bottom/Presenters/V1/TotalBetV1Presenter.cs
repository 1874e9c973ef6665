/*
 * V1 total bet presenter that adds recoloring and a state switch to the base text updates. Adjust
 * recolors the color node through UiColoringUtils with the key "tf_total_bet_cont". UpdateState
 * moves the container to "free" when ShowGiftedSpins is set and to "default" otherwise. It does
 * this on every call, with no check for a change.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal class TotalBetV1Presenter : TotalBetPresenterBase
    {
        private readonly ColorCorrectionNode _colorNode;
        private readonly IColorDataProvider _colorData;
        private readonly ControlNode _container;

        public TotalBetV1Presenter(ControlNode container, ColorCorrectionNode colorNode,
            AbstractTextRendererNode totalBetText, IColorDataProvider colorData, IBettingManager manager) : base(totalBetText, manager)
        {
            _colorNode = colorNode;
            _colorData = colorData;
            _container = container;
        }

        public override void Adjust()
        {
            UiColoringUtils.AdjustNode(_colorData, _colorNode, "tf_total_bet_cont");
        }

        public override void UpdateState(BottomUiState state)
        {
            _container.ToState(state.TotalBetPresenterState.ShowGiftedSpins ? "free" : "default");
        }
    }
}
