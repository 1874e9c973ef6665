/*
 * Response of the woo/accept endpoint. Enumerate yields its rewards, or an empty sequence when the
 * server sent none.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using JetBrains.Annotations;

namespace BB.Features.WheelOfOffers.Api.Dto
{
	[EndpointSchema("woo/accept")]
	public class WooAcceptResponse : IDataEnumerator<RewardDto>
	{
		[CanBeNull] public RewardDto[] rewards;

		public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
	}
}
