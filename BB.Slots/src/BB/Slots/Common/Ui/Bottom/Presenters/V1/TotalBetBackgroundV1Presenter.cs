/*
 * Colors the total bet background and does nothing else: Adjust applies the total_bet_cont color
 * to its node, while state updates and disposal do nothing since it holds no subscriptions or
 * animations.
 */
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    using JetBrains.Annotations;
    internal class TotalBetBackgroundV1Presenter : AbstractBottomUiPresenter<ContainerNode>
    {
        [NotNull]
        private readonly ColorCorrectionNode _colorNode;

        public TotalBetBackgroundV1Presenter([NotNull] ContainerNode container,
            [NotNull] ColorCorrectionNode colorNode,
            [NotNull] IColorDataProvider colorData) : base(container, colorData)
        {
            _colorNode = colorNode;
        }

        public override void Adjust()
        {
            AdjustNode(_colorNode, "total_bet_cont");
        }

        public override void UpdateState(BottomUiState state)
        {
        }

        public override void Dispose()
        {
        }
    }
}
