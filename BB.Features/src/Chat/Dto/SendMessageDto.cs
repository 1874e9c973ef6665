/*
 * Messaging request carrying one outgoing chat text, fixed when constructed.
 */
using BB.Messaging;

namespace BB.Features.Chat.Dto
{
	internal class SendMessageDto : MessagingServiceRequest
	{
		public readonly string text;
		public SendMessageDto(string message)
		{
			text = message;
		}
	}
}
