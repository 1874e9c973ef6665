/*
 * Response to a smiley purchase. Enumerate yields its rewards, or an empty sequence when rewards
 * is null.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chat.Dto
{
	public class PurchaseSmileyResponse : IDataEnumerator<RewardDto>
	{
		public RewardDto[] rewards;

		public IEnumerable<RewardDto> Enumerate()
		{
			return rewards ?? Enumerable.Empty<RewardDto>();
		}
	}
}
