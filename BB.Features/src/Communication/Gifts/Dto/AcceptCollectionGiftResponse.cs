/*
 * Response to accepting collection gifts. It exposes its rewards, and its city module's WooDto,
 * through two IDataEnumerator implementations.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.Gifts.Dto
{
	public class AcceptCollectionGiftResponse : IDataEnumerator<RewardDto>, IDataEnumerator<WooDto>
	{
		public CommandDto[] commands;
		public RewardDto[] rewards;
		public CityModuleDto city_modules;

		public IEnumerable<RewardDto> Enumerate()
		{
			return rewards ?? Enumerable.Empty<RewardDto>();
		}

		IEnumerable<WooDto> IDataEnumerator<WooDto>.Enumerate()
		{
			// Yields exactly one element whenever city modules exist, even if that element's woo
			// is null; yields nothing otherwise.
			return city_modules != null ? new []{city_modules.woo} : Enumerable.Empty<WooDto>();
		}
	}
}
