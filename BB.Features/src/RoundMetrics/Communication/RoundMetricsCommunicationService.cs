/*
 * Subscribes to messenger messages of type "clans.roundResult", converts each payload to a
 * RoundUserResult and raises it through RoundCompleted. Handlers should be attached to
 * RoundCompleted before SubscribeOnMessages, as RoundMetricsController does, so no converted
 * result is raised with no listener. Dispose ends the messenger subscription.
 */
using System;
using Core.Events;
using BB.Features.RoundMetrics.Infrastructure;
using BB.Features.RoundMetrics.Models;
using BB.Messaging;

namespace BB.Features.RoundMetrics.Communication
{
    public class RoundMetricsCommunicationService: IRoundMetricsCommunicationService, IDisposable
    {
        private const string DefaultMetricsRoundCompletedMessageType = "clans.roundResult";
        
        public EventSource<RoundUserResult> RoundCompleted { get; } = new EventSource<RoundUserResult>();

        private readonly IMessagingService _messagingService;
        private readonly IRoundMetricsDataConverter _roundMetricsDataConverter;
        private IDisposable _subscription;
        
        public RoundMetricsCommunicationService(IMessagingService messagingService, IRoundMetricsDataConverter roundMetricsDataConverter)
        {
            _roundMetricsDataConverter = roundMetricsDataConverter;
            _messagingService = messagingService;
        }

        public void SubscribeOnMessages()
        {
            // The returned handle is kept so Dispose can end the subscription.
            _subscription = _messagingService.Messenger.Subscribe<Common.Communication.Dtos.RoundUserResultDto>(RaiseRoundCompleted, DefaultMetricsRoundCompletedMessageType);
        }

        private void RaiseRoundCompleted(Message<Common.Communication.Dtos.RoundUserResultDto> message)
        {
            var roundUserResult = _roundMetricsDataConverter.ToRoundUserResult(message.Payload);
            RoundCompleted.Raise(roundUserResult);
        }
        
        public void Dispose()
        {
            // Null-conditional, so Dispose is harmless if SubscribeOnMessages never ran.
            _subscription?.Dispose();
        }
    }
}
