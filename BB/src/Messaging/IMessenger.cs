/*
 * Subscribes handlers to typed message payloads by message type and unsubscribes them by handler.
 * It also sends commands with a request, either awaited or not.
 */
using System;
using System.Threading.Tasks;

namespace BB.Messaging
{
	public interface IMessenger
	{
		SubscriptionToken<TPayload> Subscribe<TPayload>(Action<Message<TPayload>> asyncHandler, string messageType);
		void Unsubscribe<TPayload>(Action<Message<TPayload>> asyncHandler);
		Task SendAsync(string command, MessagingServiceRequest request);
		void Send(string command, MessagingServiceRequest request);
	}
}
