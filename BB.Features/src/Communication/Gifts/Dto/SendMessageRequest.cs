/*
 * Internal authenticated request for sending an inbox message, with sender, request id, type,
 * platform, recipients, text and reward.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	class SendMessageRequest : Common.Model.AuthenticatedRequestBase
	{
		public string sender;
		public string requestId;
		public MessageType type;
		public int platform;
		public string[] recipients;
		public string message;
		public Reward reward;
	}
}
