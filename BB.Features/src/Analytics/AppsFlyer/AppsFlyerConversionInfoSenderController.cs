/*
 * Forwards AppsFlyer conversion data to the event stream while the controller runs. OnStart
 * subscribes with replay to the shared aggregator source. The handler drops entries with null
 * values and sends the rest as the payload of an APPS_FLYER event. OnStop clears the source and
 * unsubscribes.
 */
using System.Linq;
using BB.Controllers;
using EventStream;
using JetBrains.Annotations;

namespace BB.Features.Analytics.AppsFlyer
{
    [UsedImplicitly]
    class AppsFlyerConversionInfoSenderController : ControllerBase
    {
        private readonly AppsFlyerEventAggregator _appsFlyerEventAggregator;
        private readonly IEventStream _eventStream;

        public AppsFlyerConversionInfoSenderController(AppsFlyerEventAggregator appsFlyerEventAggregator, IEventStream eventStream)
        {
            _appsFlyerEventAggregator = appsFlyerEventAggregator;
            _eventStream = eventStream;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _appsFlyerEventAggregator.ConversationInfoReceived.SubscribeWithReplay(OnConversationInfoReceived);
        }

        protected override void OnStop()
        {
            _appsFlyerEventAggregator.ConversationInfoReceived.Clear();
            _appsFlyerEventAggregator.ConversationInfoReceived.Unsubscribe(OnConversationInfoReceived);
        }

        protected override void OnDispose()
        {
        }

        private void OnConversationInfoReceived(System.Collections.Generic.IReadOnlyDictionary<string, string> conversationInfo)
        {
            // Copies the data into a new dictionary without the null values, so {a:"1", b:null} is
            // sent as {a:"1"}.
            var validData = conversationInfo
                .Where(kvp => kvp.Value != null) // filter invalid values
                .ToDictionary(
                    kvp => kvp.Key,
                    kvp => kvp.Value);
            // The send is not awaited, so the handler returns without waiting for delivery.
            _eventStream.SendAsync(GeneratedEvents.APPS_FLYER()
                .With("payload", validData));
        }
    }
}
