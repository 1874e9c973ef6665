/*
 * Says whether a message goes to every subscriber or only to the last one.
 */
namespace BB.IxtalorMessaging
{
    public enum IxtalorMessagingSubscriptionType
    {
        EverySubscriberGetsMessage,
        LastSubscriberGetsMessage
    }
}
