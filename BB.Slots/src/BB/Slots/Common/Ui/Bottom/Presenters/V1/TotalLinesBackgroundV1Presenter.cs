/*
 * Only recolors the total lines background: Adjust passes the color node to AdjustNode with the
 * key "total_lines_cont". UpdateState and Dispose are empty because this class subscribes to
 * nothing.
 */
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal class TotalLinesBackgroundV1Presenter : AbstractBottomUiPresenter<ContainerNode>
    {
        private readonly ColorCorrectionNode _colorNode;

        public TotalLinesBackgroundV1Presenter(ContainerNode container, ColorCorrectionNode colorNode, IColorDataProvider colorData)
            : base(container, colorData)
        {
            _colorNode = colorNode;
        }

        public override void Adjust()
        {
            AdjustNode(_colorNode, "total_lines_cont");
        }

        public override void UpdateState(BottomUiState state)
        {
        }

        public override void Dispose()
        {
        }
    }
}
