/*
 * Response shared by the inbox send and rally return send endpoints, as its EndpointSchema
 * attributes declare. It exposes rewards, timers and features through explicit IDataEnumerator
 * implementations, each yielding an empty sequence when its array is null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.Gifts.Dto
{
	[EndpointSchema("inboxes/send")]
	[EndpointSchema("rally/return/send")]
	public class SendMessageResponse : IDataEnumerator<RewardDto>, IDataEnumerator<InboxTimerDto>, IDataEnumerator<FeatureDto>
	{
		public CommandDto[] commands;
		public RewardDto[] rewards;
		public InboxTimerDto[] timers;

		IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
		{
			return rewards ?? Enumerable.Empty<RewardDto>();
		}

		IEnumerable<InboxTimerDto> IDataEnumerator<InboxTimerDto>.Enumerate()
		{
			return timers ?? Enumerable.Empty<InboxTimerDto>();
		}

		IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
		{
			// Only commands that carry a feature contribute; for example, three commands of which
			// one has a feature yield one item.
			return commands != null ?
				commands.Where(c => c.feature != null).Select(c => c.feature) :
				Enumerable.Empty<FeatureDto>();
		}
	}
}
