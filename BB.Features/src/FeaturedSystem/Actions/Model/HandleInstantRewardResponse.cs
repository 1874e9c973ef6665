/*
 * Response to instant reward processing: a rewards array that Enumerate reports as empty when it
 * is null.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;
namespace BB.Features.FeaturedSystem.Actions.Model
{
public class HandleInstantRewardResponse : IDataEnumerator<RewardDto>
{
		public RewardDto[] rewards;

		public IEnumerable<RewardDto> Enumerate()
		{
			return rewards ?? Array<RewardDto>.Empty;
		}
}
}
