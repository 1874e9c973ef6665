/*
 * Shows or hides a node by switching it between two named states. The names default to "visible"
 * and "invisible", but each instance can be given other names to match its node's states.
 */
using BB.Features.Chef.Common.Indicators.Base;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators
{
    public class FlagIndicator : StateIndicatorBase
    {
        private readonly string _visibleState;
        private readonly string _invisibleState;

        public FlagIndicator(AbstractNode rootNode, string nodeId, string visibleState = "visible", string invisibleState = "invisible")
            : base(rootNode, nodeId)
        {
            _visibleState = visibleState;
            _invisibleState = invisibleState;
        }

        public void SetVisible(bool visible)
        {
            SetState(visible ? _visibleState : _invisibleState);
        }
    }
}
