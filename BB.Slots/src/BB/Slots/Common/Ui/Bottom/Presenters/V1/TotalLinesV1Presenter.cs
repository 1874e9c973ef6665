/*
 * Writes the active bet's payline count into every BitmapTextNode under the container. It fills
 * them in the constructor and again on each BetChanged event. Adjust recolors the color node with
 * the key "tf_total_lines_cont", and Dispose removes the bet handler.
 */
using System.Globalization;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal class TotalLinesV1Presenter : AbstractBottomUiPresenter<ContainerNode>
    {
        private readonly ColorCorrectionNode _colorNode;
        private readonly IBettingManager _manager;

        public TotalLinesV1Presenter(ContainerNode container, ColorCorrectionNode colorNode,
            IColorDataProvider colorData, IBettingManager manager)
            : base(container, colorData)
        {
            _colorNode = colorNode;
            _manager = manager;
            _manager.BetChanged += ChangePaylinesCount;
            // This call fills the labels from the current bet before any change event arrives.
            ChangePaylinesCount(_manager.ActiveBet);
        }

        public override void Adjust()
        {
            AdjustNode(_colorNode, "tf_total_lines_cont");
        }

        private void ChangePaylinesCount(SpinBet bet)
        {
            // The container is searched again on every bet change, so each bitmap text node under
            // it gets the same count. For example, a 25-line bet sets all of them to "25".
            foreach (var node in Container.FindByType<BitmapTextNode>())
            {
                node.SetText(bet.LinesCount.ToString(CultureInfo.InvariantCulture));
            }
        }

        public override void UpdateState(BottomUiState state)
        {
        }

        public override void Dispose()
        {
            _manager.BetChanged -= ChangePaylinesCount;
        }
    }
}
