/*
 * Inbox summary: a data block with message count, icon timer and timers. Each timer ties a message
 * type to a reward and an expiry. The reward's event and type fields deserialize into their enums
 * through IntToEnumConverter.
 */
using BB.Features.Communication.Converters;
using BB.Features.Models.Rewards;
using Newtonsoft.Json;

namespace BB.Features.Communication.Gifts.Dto
{
	public class InboxDto
	{
		public InboxDataDto data;
	}

	public class InboxDataDto
	{
		public int count;
		public long iconTimer;
		public InboxTimerDto[] timers;
	}

	public class InboxTimerDto
	{
		public MessageType type;
		public InboxRewardDto reward;
		public long expires;
	}

	public class InboxRewardDto
	{
		[JsonConverter(typeof(IntToEnumConverter<RewardEvent>))]
		public RewardEvent eventId;
		[JsonConverter(typeof(IntToEnumConverter<RewardType>))]
		public RewardType typeId;
		public int amount;
		public int itemId;
	}
}
