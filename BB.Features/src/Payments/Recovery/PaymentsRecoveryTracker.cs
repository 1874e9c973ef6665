/*
 * Fans the payments recovery lifecycle out to every per-flow tracker. Start, Trigger and Stop
 * reach each of them, and a handler on Recovered is attached to each tracker.
 */
using System.Threading;
using BB.Features.Payments.Flows.Basis;
using BB.Utils;

namespace BB.Features.Payments.Recovery
{
    internal sealed class PaymentsRecoveryTracker : IPaymentsRecoveryTracker
    {
        public event System.Action<Models.PaymentTicket> Recovered
        {
            // A handler added here fires when any flow tracker raises Recovered. Subscribing works
            // whether or not tracking is on.
            add => _flowRecoveryTrackers.ForEach(t => t.Recovered += value);
            remove => _flowRecoveryTrackers.ForEach(t => t.Recovered -= value);
        }

        private readonly IPaymentsRecoveryFlowTracker[] _flowRecoveryTrackers;
        private bool _isTracking;

        public PaymentsRecoveryTracker(IPaymentsRecoveryFlowTracker[] flowRecoveryTrackers)
        {
            _flowRecoveryTrackers = flowRecoveryTrackers;
        }

        public void Start(CancellationToken token)
        {
            // Start takes effect only once until Stop is called. Trigger before Start, or after
            // Stop, is ignored.
            if (!_isTracking)
            {
                _isTracking = true;
                _flowRecoveryTrackers.ForEach(t => t.Start(token));
            }
        }

        public void Trigger(CancellationToken token)
        {
            if (_isTracking)
            {
                _flowRecoveryTrackers.ForEach(t => t.Trigger(token));
            }
        }

        public void Stop()
        {
            if (_isTracking)
            {
                _isTracking = false;
                _flowRecoveryTrackers.ForEach(t => t.Stop());
            }
        }
    }
}
