/*
 * Runs a reel flow built from the injected nodes once per component, then completes the component
 * when the flow ends unless it was disposed meanwhile.
 */
using System.Threading;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Info;
using Monosyne;

namespace BB.Slots.Common.Flow.Components
{
    internal class ReelsFlowComponent : LooseSlotComponentBase
    {
        private readonly ReelsFlowParams _parameters;
        private readonly IFlowNode[] _flowNodes;

        private bool _isFlowStarted;

        public ReelsFlowComponent(ReelsFlowParams parameters, IFlowNode[] flowNodes)
        {
            _parameters = parameters;
            _flowNodes = flowNodes;
        }

        protected override async void OnStart()
        {
            // The flag keeps a restart from building and running a second flow.
            if (!_isFlowStarted)
            {
                _isFlowStarted = true;

                var flow = _parameters.Builder.Build(_flowNodes);
                // The flow is cancelled by either the component's disposal or the caller's token.
                var token = CancellationTokenSource.CreateLinkedTokenSource(DisposeToken, _parameters.Token).Token;

                await flow.StartAsync(_parameters.Apparatus, token);

                if (!DisposeToken.IsCancellationRequested)
                {
                    Complete(Unit.Nothing);
                }
            }
        }
    }
}
