/*
 * Groups message recording, subscription and replay by a type string. Recording and both subscribe
 * methods return IDisposable handles, and replay returns a bool.
 */
using System;

namespace BB.IxtalorMessaging
{
    public interface IIxtalorMessagingHistoricalMessagesAggregator
    {
        /// <summary>
        /// The subscription type defaults to EverySubscriberGetsMessage.
        /// </summary>
        IDisposable StartRecordingMessages<T>(string type, IxtalorMessagingSubscriptionType subscriptionType = IxtalorMessagingSubscriptionType.EverySubscriberGetsMessage);
        IDisposable Subscribe<T>(string type, Action<T> action);
        IDisposable SubscribeWithReplay<T>(string type, Action<T> action);
        bool ReplayMessages<T>(string type, Action<T> action);
    }
}
