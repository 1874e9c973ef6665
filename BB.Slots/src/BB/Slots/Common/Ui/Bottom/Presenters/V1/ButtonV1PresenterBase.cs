/*
 * Base for V1 bottom buttons that adds theme coloring to the shared button presenter: subclasses
 * pass a color node and a color id, and Adjust recolors that node from the color data.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using JetBrains.Annotations;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal abstract class ButtonV1PresenterBase<TState> : ButtonPresenterBase<TState>
    {
        private readonly ColorCorrectionNode _colorNode;
        private readonly IColorDataProvider _colorData;
        private readonly string _colorNodeId;

        protected ButtonV1PresenterBase([NotNull] ButtonNode button,
            [CanBeNull] MachineEventsAggregator aggregator,
            [NotNull] ColorCorrectionNode colorNode,
            [NotNull] IColorDataProvider colorData,
            [NotNull] string colorNodeId) : base(button, aggregator)
        {
            _colorNode = colorNode;
            _colorData = colorData;
            _colorNodeId = colorNodeId;
        }

        public override void Adjust()
        {
            // Coloring is skipped when the node or the color data is null or the id is blank.
            if (_colorNode != null && _colorData != null && !string.IsNullOrWhiteSpace(_colorNodeId))
            {
                UiColoringUtils.AdjustNode(_colorData, _colorNode, _colorNodeId);
            }
        }
    }
}
